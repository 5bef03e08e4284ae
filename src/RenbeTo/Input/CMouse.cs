using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using RenbeTo;

namespace RenbeTo.Input
{
    /// <summary>
    /// A static mouse. ALso called CrapyMouse
    /// </summary>
    public static class CMouse
    {
        public enum MouseButton
        {
            None = 0,
            Left = 1,
            Middle = 2,
            Right = 3,
        }

        //Is this control enabled?
        private static bool m_bEnabled;
        /// <summary>
        /// Both the current and the previous state are kept, because edge events such as ClickDown
        /// compare the two.
        /// </summary>
        private static MouseState m_mouseState;
        private static MouseState m_lastMouseState;
        private static TouchCollection touchState;
        private static TouchCollection lastTouchState;

        private static List<TouchLocation> taps = new List<TouchLocation>();
        /// <summary>
        /// Holds the down position of each touch that can still count as a tap. A touch is dropped
        /// from it once it moves more than 25 pixels.
        /// </summary>
        private static Dictionary<int,Vector2> touchDownPositions = new Dictionary<int,Vector2>();

        /// <summary>
        /// Seconds allowed between two left presses for them to count as a double click.
        /// </summary>
        private const float DoubleClickTime = 0.5f;

        // Keeps track of the last time you clicked
        private static float lastClickDown;

        //If two clicks occured back to back with no move.
        private static bool doubleClick;

        //If the mouse has moved since you last clicked. Useful for double clicking on 
        //things you don't want to be double clickable...
        private static bool hasMovedSinceClickDown;

        //Whether or not it's a single click.
        static bool click;

        //Stuff for average mouse speed, cool touchy stuff
        static double m_timeOfMoveRecord;
        static double m_timeOfPreviousMoveRecord;
        static Vector2 m_posOfMoveRecord;
        static Vector2 m_posOfPreviousMoveRecord;
        static Vector2 m_averageMouseSpeed;

        static Texture2D m_Sprite = null;
        static SpriteBatch m_SpriteBatch;

        /// <summary>
        /// The current state of the mouse
        /// </summary>
        public static MouseState State { get { return m_mouseState; } }

        /// <summary>
        /// The last state of the mouse. Used for changes
        /// </summary>
        public static MouseState LastState { get { return m_lastMouseState; } }


        /// <summary>
        /// When setting the Position property, the result may or may not be correct 
        /// depending on the hardware or screen resolution.
        /// 
        /// In addition, due to limitations in windows, if 
        /// you set the position via Position, the lostFocus variable will be set to true 
        /// at the next update.
        ///
        /// GetState does not reflect code-driven changes to the mouse position, so if you 
        /// call SetPosition, you'll have to account for that if calling GetState.
        /// </summary>


        /// <summary>
        /// The bounds in which the mouse is allowed to move around.
        /// </summary>
        public static Rectangle? ControlBounds { get; set; }

        /// <summary>
        /// Used with ControlBounds to scale the raw mouse coordinates; it has to be set before a
        /// bounded Position is read.
        /// </summary>
        public static Vector2 ScreenSize { get; set; }

        // Returns the cursor position, mapped from the control bounds onto the screen size.
        public static Vector2 Position
        {
            get
            {
                Vector2 result = new Vector2(m_mouseState.X, m_mouseState.Y);

                //If there are bounds...
                if (ControlBounds == null)
                    return result;
                    //Take away the relevant side of the screen downwards or onwards...
                result -= new Vector2(ControlBounds.Value.X, ControlBounds.Value.Y);
                //Normalize then multiply
                result *= ScreenSize / new Vector2(ControlBounds.Value.Width, ControlBounds.Value.Height);
                return result;
            }

            set
            {
                /* 
                 * DONT ASK ABOUT THE +.5!!!!
                 * DON'T ASK!!!
                 * DON'T ASK!!!
                 * 
                 * ARGH!!!
                 * 
                 * Windows.Mouse.SetPosition takes in an int value, not float.
                 * If pos is something like (500.1, 600.1), if you just plant it
                 * safely in a  Vector2 type, you'll get the position you expect
                 * when you move the mouse. When you set the position with this 
                 * value, it casts the value into an int. Doing so "rounds up"
                 * everything. So 500.9999 becomes 500, and 600.9999 becomes 600.
                 * 
                 * Round up! Think of it this way. 500.9 is closer to 501 than
                 * 500. So we round it up accordingly. BUT, the problem is 
                 * adding +.5 wont put you exactly at 501.
                 * 
                 * SO just add .5 to it, and voila! Zero. I'M SO GLAD IT WORKS!
                 * 
                 */
                // With ControlBounds, the screen position is mapped back into the bounds, the
                // inverse of the getter.
                if (ControlBounds != null)
                    value = value * new Vector2(ControlBounds.Value.Width, ControlBounds.Value.Height) / ScreenSize
                            + new Vector2(ControlBounds.Value.X, ControlBounds.Value.Y);
                Microsoft.Xna.Framework.Input.Mouse.SetPosition((int)(value.X + .5f),
                    (int)(value.Y + .5f));
            }
        }
        public static Vector2 GetTransformedPosition(Matrix transform)
        {
            return Vector2.Transform(Position, transform);
        }
        public static Vector2 RelativePosition
        {
            get
            {

                return new Vector2(m_mouseState.X - m_lastMouseState.X,
                    m_mouseState.Y - m_lastMouseState.Y);
            }
        }

        /// <summary>
        /// How much the mouse wheel has moved.
        /// </summary>
        public static float ScrollWheelMove
        {
            get
            {
                return m_mouseState.ScrollWheelValue - m_lastMouseState.ScrollWheelValue;
            }
        }

        public static Vector2 AverageSpeed
        {
            get
            {
                return m_averageMouseSpeed;
            }
        }


        public static Texture2D Sprite
        {
            get
            {
                return m_Sprite;
            }
            set
            {
                m_Sprite = value;
            }
        }

        public static SpriteBatch SpriteBatch
        {
            get
            {
                return m_SpriteBatch;
            }
            set
            {
                m_SpriteBatch = value;
            }
        }

        public static bool Enabled
        {

            get
            {
                return m_bEnabled;
            }
            set
            {
                m_bEnabled = value;
            }
        }

        public static EventHandler ActionChanged;

        static CMouse()
        {


            doubleClick = false;
            m_mouseState = Microsoft.Xna.Framework.Input.Mouse.GetState();
            m_lastMouseState = m_mouseState;
            m_timeOfMoveRecord = 0.0;
            m_posOfMoveRecord = Vector2.Zero;
            m_timeOfPreviousMoveRecord = 0.0;
            m_posOfPreviousMoveRecord = Vector2.Zero;
            m_averageMouseSpeed = Vector2.Zero;
            m_Sprite = null;
            m_bEnabled = true;
            
        }

        /// <summary>
        /// Reads the current mouse and touch state and updates the speed,
        /// tap, click and double click tracking. Call once per frame.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            //Update the mouse state
            m_lastMouseState = m_mouseState;
            // The previous states have to be stored before these reads; every edge test later in
            // this method relies on the current and previous pairs.
            m_mouseState = Mouse.GetState();
            lastTouchState = touchState;
            touchState = TouchPanel.GetState();



            if (ClickDown())
            {
                // On a fresh press both speed samples are reset to now, so the speed does not take
                // in movement from before the press.
                m_timeOfMoveRecord = m_timeOfPreviousMoveRecord = gameTime.TotalGameTime.TotalSeconds;
                m_posOfMoveRecord = m_posOfPreviousMoveRecord = Position;
            }


            // normal interval speed stuff
            if (m_mouseState.LeftButton == ButtonState.Pressed)
                if (gameTime.TotalGameTime.TotalSeconds - m_timeOfMoveRecord > 0.1)
                {
                    // While the button is held, the samples move forward at most every 0.1 s,
                    // keeping two samples to measure across.
                    m_timeOfPreviousMoveRecord = m_timeOfMoveRecord;
                    m_posOfPreviousMoveRecord = m_posOfMoveRecord;
                    m_timeOfMoveRecord = gameTime.TotalGameTime.TotalSeconds;
                    m_posOfMoveRecord = Position;
                }

            //this part of code deal with averageMouseSpeed calculation
            if (gameTime.TotalGameTime.TotalSeconds - m_timeOfMoveRecord > 0.05)
                m_averageMouseSpeed = (Position - m_posOfMoveRecord) / (float)(gameTime.TotalGameTime.TotalSeconds - m_timeOfMoveRecord);
            else if (gameTime.TotalGameTime.TotalSeconds == m_timeOfPreviousMoveRecord)
                // Both samples were just taken, as on a fresh press: nothing has moved yet.
                m_averageMouseSpeed = Vector2.Zero;
            else
                m_averageMouseSpeed = (Position - m_posOfPreviousMoveRecord) / (float)(gameTime.TotalGameTime.TotalSeconds - m_timeOfPreviousMoveRecord);

            //See if it's at the same position at the last frame
            if ((State.Y != LastState.Y) || (State.X != LastState.X))
            {
                hasMovedSinceClickDown = true;
            }

            taps.Clear();

            // Touches are matched by Id: a new Id counts as down, and an Id that has gone counts
            // as up.
            List<TouchLocation> allDown = touchState.Where(x => !lastTouchState.FindById(x.Id, out _)).ToList();
            List<TouchLocation> allUp = lastTouchState.Where(x => !touchState.FindById(x.Id, out _)).ToList();

            foreach (TouchLocation t in allDown)
            {
                touchDownPositions[t.Id] = t.Position;
            }

            foreach (TouchLocation t in touchState)
            {
                int id = t.Id;
                if(touchDownPositions.ContainsKey(id))
                {
                    // 25 * 25 compares squared distances, so a touch that drifts more than 25
                    // pixels is no longer a tap.
                    if(Vector2.DistanceSquared(touchDownPositions[id],t.Position) > 25*25)
                    {
                        touchDownPositions.Remove(id);
                    }
                }
            }

            foreach (TouchLocation t in allUp)
            {
                int id = t.Id;
                // A release only counts as a tap if its Id was never dropped for moving too far.
                if (touchDownPositions.ContainsKey(id))
                {
                    taps.Add(t);
                    touchDownPositions.Remove(id);
                }
            }

            // Double click stuff
            //If you click once...
            if (ClickDown() && (float)(gameTime.TotalGameTime.TotalSeconds) - (lastClickDown) <= DoubleClickTime)
            {
                //Checks to see if it's a Double Click... if not, IsDoubleClick is set to false
                doubleClick = (!hasMovedSinceClickDown);
            }
            else
                doubleClick = false;

            //This is the "click" setting. It checks to see if the mouse moved between the time when you clicked down
            //and when you clicked up.
            click = (ClickUp() && !hasMovedSinceClickDown);

            //Only if you just clicked at this point...
            if (ClickDown())
            {
                // Left presses only; middle and right presses do not start a double click.
                lastClickDown = (float)gameTime.TotalGameTime.TotalSeconds;
                hasMovedSinceClickDown = false;
            }
           
            
            
        }

        /// <summary>
        /// Whether or not you JUST clicked the left mouse button.
        /// </summary>
        public static bool ClickDown()
        {
            return ClickDown(MouseButton.Left);
        }


        /// <summary>
        /// Same as .ClickDown without parameters, but checks to see if
        /// you clicked a given button on the mouse.
        /// </summary>
        public static bool ClickDown(MouseButton btn)
        {
            if (!m_bEnabled)
                return false;

            // A press outside ControlBounds is ignored, for every button.
            if (ControlBounds != null)
                if (!ControlBounds.Value.Contains(new Point(m_mouseState.X, m_mouseState.Y)))
                    return false;

            switch (btn)
            {
                case MouseButton.Left:
                    if ((m_lastMouseState.LeftButton == ButtonState.Released) &&
                            (m_mouseState.LeftButton == ButtonState.Pressed))
                        return true;
                    break;
                case MouseButton.Middle:
                    if ((m_lastMouseState.MiddleButton == ButtonState.Released) && (m_mouseState.MiddleButton == ButtonState.Pressed))
                        return true;
                    break;
                case MouseButton.Right:
                    if ((m_lastMouseState.RightButton == ButtonState.Released) && (m_mouseState.RightButton == ButtonState.Pressed))
                        return true;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Checks ALL mouse buttobns in ClickDown
        /// </summary>
        public static bool ClickDownAnyButton()
        {
            if (ClickDown() || ClickDown(MouseButton.Middle) || ClickDown(MouseButton.Right))
                return true;
            else
                return false;
        }




        /// <summary>
        /// Whether or not you JUST unclicked the left mouse button.
        /// </summary>
        public static bool ClickUp()
        {
            return ClickUp(MouseButton.Left);
        }


        /// <summary>
        /// Same as .ClickUp without parameters, but checks to see if
        /// you unclicked a given button on the mouse.
        /// </summary>
        public static bool ClickUp(MouseButton btn)
        {
            if (!m_bEnabled)
                return false;

            if (ControlBounds != null)
                if (!ControlBounds.Value.Contains(new Point(m_mouseState.X, m_mouseState.Y)))
                    return false;

            switch (btn)
            {
                case MouseButton.Left:
                    if ((m_lastMouseState.LeftButton == ButtonState.Pressed) && (m_mouseState.LeftButton == ButtonState.Released))
                        return true;
                    break;
                case MouseButton.Middle:
                    if ((m_lastMouseState.MiddleButton == ButtonState.Pressed) && (m_mouseState.MiddleButton == ButtonState.Released))
                        return true;
                    break;
                case MouseButton.Right:
                    if ((m_lastMouseState.RightButton == ButtonState.Pressed) && (m_mouseState.RightButton == ButtonState.Released))
                        return true;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Checks ALL mouse buttobns in ClickUp
        /// </summary>
        public static bool ClickUpAnyButton()
        {
            if (ClickUp() || ClickUp(MouseButton.Middle) || ClickUp(MouseButton.Right))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns whether or not you "SingleClicked"
        /// </summary>
        public static bool Click()
        {
            if (!m_bEnabled)
                return false;
            else
                return click;

        }

        /// <summary>
        /// Returns whether or not you DoubleClicked
        /// </summary>
        public static bool DoubleClick()
        {
            if (!m_bEnabled)
                return false;
            else
                return doubleClick;
        }

        /// <summary>
        /// Returns whether or not the mouse is touching a given Rectangle. However, this
        /// function is different than other functions like "ClickDown" in that CrapyMouse
        /// doesn't guarantee correct results until after the first CrapyMouse.StateUpdate()
        /// is called.
        /// </summary>
        public static bool IsTouched(Rectangle rect)
        {
            if (!m_bEnabled)
                return false;

            foreach (TouchLocation tl in touchState)
            {
                Vector2 touchPos = tl.Position;
                if (rect.Contains((int)touchPos.X, (int)touchPos.Y))
                    return true;
            }

            return false;
        }

        public static bool IsTouched(Vector2 center, float radius)
        {
            if (!m_bEnabled)
                return false;

            foreach (TouchLocation tl in touchState)
            {
                if (Vector2.DistanceSquared(center, tl.Position) <= radius*radius)
                    return true;
            }
            return false;
        }

        private static bool IsTouchNew(TouchLocation touch)
        {
            // A touch is new when its Id was missing from the previous frame's touch state.
            return !lastTouchState.Select(x => x.Id).Contains(touch.Id);
        }

        public static bool WasJustTouched()
        {
            if (!m_bEnabled)
                return false;

            foreach (TouchLocation tl in touchState)
            {
                if (IsTouchNew(tl))
                    return true;
            }

            return false;
        }

        public static bool WasJustTouched(Rectangle rect)
        {
            if (!m_bEnabled)
                return false;

            foreach (TouchLocation tl in touchState)
            {
                Vector2 touchPos = tl.Position;
                if (IsTouchNew(tl))
                    if (rect.Contains((int)touchPos.X, (int)touchPos.Y))
                        return true;
            }

            return false;
        }

        public static bool WasJustTouched(Vector2 center, float radius)
        {
            if (!m_bEnabled)
                return false;

            foreach (TouchLocation tl in touchState)
            {
                if (IsTouchNew(tl) && Vector2.DistanceSquared(center, tl.Position) <= radius * radius)
                    return true;
            }
            return false;
        }

        public static bool WasJustTapped(Rectangle rect)
        {
            if (!m_bEnabled)
                return false;

            foreach (TouchLocation tl in taps)
            {
                Vector2 touchPos = tl.Position;
                if (rect.Contains((int)touchPos.X, (int)touchPos.Y))
                    return true;
            }
            return false;
        }

        public static bool WasJustTapped()
        {
            if (!m_bEnabled)
                return false;

            // Taps hold only touches that ended this frame, as the list is cleared on each Update.
            return taps.Count != 0;
        }


        /// <summary>
        /// Goes through the mouse buttons (L, R, M) until it finds one that has been pressed down/released,
        /// then returns it.
        /// </summary>
        /// <param name="down">Down to find them being pressed down, false to find it being released</param>
        public static MouseButton GetMouseButton(bool down)
        {
            // Checked in the order Left, Middle, Right; the first match wins even if more than one
            // button changed.
            if (down)
            {
                if (ClickDown(MouseButton.Left))
                    return MouseButton.Left;
                if (ClickDown(MouseButton.Middle))
                    return MouseButton.Middle;
                if (ClickDown(MouseButton.Right))
                    return MouseButton.Right;
            }
            else
            {
                if (ClickUp(MouseButton.Left))
                    return MouseButton.Left;
                if (ClickUp(MouseButton.Middle))
                    return MouseButton.Middle;
                if (ClickUp(MouseButton.Right))
                    return MouseButton.Right;
            }
            return MouseButton.None;
        }
        public static void Draw()
        {
            if (m_Sprite != null)
            {
                if (SpriteBatch == null)
                    throw new Exception("CMouse.SpriteBatch must be set to draw the cursor.");
                // Drawn at the scaled Position, so the cursor follows the ControlBounds mapping.
                SpriteBatch.Draw(m_Sprite, Position, Color.White);
            }
        }
    }


}
