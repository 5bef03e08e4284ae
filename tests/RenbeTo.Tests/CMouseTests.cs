/*
 * Drives the static CMouse through real input. The fixture moves the pointer with
 * Mouse.SetPosition and sends button and wheel events through game.Input using xdotool arguments.
 * Then Frame runs one LibraryMain.Update at a chosen total game time, so CMouse samples the new
 * state. Double-click and tap timing therefore depend on the seconds passed in, not on the wall
 * clock. The constructor parks the pointer at (100, 100), and Dispose clears ControlBounds and
 * Sprite so that one test's settings do not leak into the next.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using RenbeTo.Input;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class CMouseTests : IDisposable
    {
        private readonly GameFixture game;

        public CMouseTests(GameFixture game)
        {
            this.game = game;
            MoveTo(100, 100, 0);
            Frame(0);
        }

        public void Dispose()
        {
            CMouse.ControlBounds = null;
            CMouse.Sprite = null;
        }

        /// <summary>
        /// One frame of the game at the given time, in seconds.
        /// </summary>
        private void Frame(double seconds)
        {
            // Only the total time changes between calls. Every call counts as a single 1/60-second
            // frame.
            game.Run(() => LibraryMain.Update(new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(1 / 60.0))));
        }

        private void MoveTo(int x, int y, double seconds)
        {
            game.Run(() => Mouse.SetPosition(x, y));
            Frame(seconds);
        }

        private void Press(string xdotoolArguments, double seconds)
        {
            game.Input(xdotoolArguments);
            Frame(seconds);
        }

        [Fact]
        public void ClicksAndDoubleClicksComeFromTheButtonsThroughLibraryUpdate()
        {
            Press("mousedown 1", 1.0);
            Assert.True(CMouse.ClickDown());
            Assert.True(CMouse.ClickDownAnyButton());
            Assert.Equal(CMouse.MouseButton.Left, CMouse.GetMouseButton(true));
            Assert.False(CMouse.DoubleClick());
            // A press counts as ClickDown only on the frame it arrives. One frame later the button
            // is merely held.
            Frame(1.05);
            Assert.False(CMouse.ClickDown());

            Press("mouseup 1", 1.1);
            Assert.True(CMouse.ClickUp());
            Assert.True(CMouse.ClickUpAnyButton());
            Assert.Equal(CMouse.MouseButton.Left, CMouse.GetMouseButton(false));
            // Click is true on a release that follows a press without any movement in between.
            Assert.True(CMouse.Click());

            Press("mousedown 1", 1.3);
            // This press comes 0.3 seconds after the press at 1.0 and counts as a double click.
            // The press at 2.5 comes 1.2 seconds after the one at 1.3 and does not.
            Assert.True(CMouse.DoubleClick());
            Press("mouseup 1", 1.4);
            Press("mousedown 1", 2.5);
            Assert.False(CMouse.DoubleClick());

            // A move between press and release is a drag, not a click.
            MoveTo(120, 100, 2.6);
            Press("mouseup 1", 2.7);
            Assert.True(CMouse.ClickUp());
            Assert.False(CMouse.Click());

            // Button 3 is the right button. GetMouseButton(true) reports the button just pressed,
            // and after the release it reports None.
            Press("mousedown 3", 3.0);
            Assert.True(CMouse.ClickDown(CMouse.MouseButton.Right));
            Assert.False(CMouse.ClickDown());
            Assert.True(CMouse.ClickDownAnyButton());
            Assert.Equal(CMouse.MouseButton.Right, CMouse.GetMouseButton(true));
            Press("mouseup 3", 3.1);
            Assert.True(CMouse.ClickUp(CMouse.MouseButton.Right));
            Assert.Equal(CMouse.MouseButton.None, CMouse.GetMouseButton(true));
        }

        [Fact]
        public void ControlBoundsMapThePositionAndIgnorePressesOutside()
        {
            // A 200x100 control area mapped to an 800x400 screen scales by 4 in each direction. So
            // (200, 150) maps to ((200 - 100) * 4, (150 - 100) * 4) = (400, 200).
            CMouse.ControlBounds = new Rectangle(100, 100, 200, 100);
            CMouse.ScreenSize = new Vector2(800, 400);
            MoveTo(200, 150, 1.0);
            Assert.Equal(new Vector2(400, 200), CMouse.Position);
            // Setting Position goes back through the same mapping, so after one frame it reads
            // (600, 300) again.
            game.Run(() => CMouse.Position = new Vector2(600, 300));
            Frame(1.05);
            Assert.Equal(new Vector2(600, 300), CMouse.Position);

            Press("mousedown 1", 1.1);
            Assert.True(CMouse.ClickDown());
            Press("mouseup 1", 1.2);
            Assert.True(CMouse.Click());

            // (50, 50) lies outside the control area, so the press there is ignored and no button
            // is reported.
            MoveTo(50, 50, 2.0);
            Press("mousedown 1", 2.1);
            Assert.False(CMouse.ClickDown());
            Assert.Equal(CMouse.MouseButton.None, CMouse.GetMouseButton(true));
            // Releasing the button leaves it up for the next test.
            Press("mouseup 1", 2.2);
        }

        [Fact]
        public void SpeedRelativeMoveAndWheelFollowThePointer()
        {
            Press("mousedown 1", 1.0);
            // Nothing has moved on the press frame, so the speed is zero.
            Assert.Equal(Vector2.Zero, CMouse.AverageSpeed);
            MoveTo(120, 90, 1.2);
            Assert.Equal(new Vector2(20, -10), CMouse.RelativePosition);
            // A move of (20, -10) between times 1.0 and 1.2 gives (20, -10) / 0.2 = (100, -50).
            // The speed is therefore based on total game time, not on the 1/60 elapsed value.
            Assert.Equal(new Vector2(100, -50), CMouse.AverageSpeed);
            Press("mouseup 1", 1.3);

            // Button 4 is one notch of the wheel up, which reads as 120. On the next frame it is
            // back to 0 because the value is the change within one frame.
            Press("click 4", 1.4);
            Assert.Equal(120, CMouse.ScrollWheelMove);
            Frame(1.5);
            Assert.Equal(0, CMouse.ScrollWheelMove);

            // The camera's inverse transform undoes the (-20, -30) translation, so the pointer at
            // (120, 90) maps to (140, 120).
            var camera = new Camera(Matrix.CreateTranslation(-20, -30, 0));
            Assert.Equal(new Vector2(140, 120), CMouse.GetTransformedPosition(camera.InvTransform));
        }

        /// <summary>
        /// DesktopGL has no touch screen, so the touches go in where MonoGame's touch platforms
        /// put them.
        /// </summary>
        private static void Touch(int id, TouchLocationState state, Vector2 position)
        {
            // The method is looked up by its exact parameter types. If no such method exists,
            // GetMethod returns null and the Invoke call throws.
            typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.Static | BindingFlags.NonPublic, null,
                                         new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null)
                              .Invoke(null, new object[] { id, state, position });
        }

        [Fact]
        public void TouchesAndTapsAreTrackedByIdAcrossFrames()
        {
            var area = new Rectangle(0, 0, 50, 50);
            game.Run(() => Touch(1, TouchLocationState.Pressed, new Vector2(10, 10)));
            Frame(1.0);
            // The same fresh touch is checked three ways: any touch, a touch inside a rectangle,
            // and a touch within a radius of a point. (12, 10) is 2 pixels from (10, 10), while
            // (20, 10) is 10 pixels away.
            Assert.True(CMouse.WasJustTouched());
            Assert.True(CMouse.WasJustTouched(area));
            Assert.True(CMouse.WasJustTouched(new Vector2(12, 10), 3));
            Assert.False(CMouse.WasJustTouched(new Vector2(20, 10), 3));
            // One frame later the touch is held rather than new, but it still counts as touching
            // the area.
            Frame(1.1);
            Assert.False(CMouse.WasJustTouched());
            Assert.True(CMouse.IsTouched(area));
            // (40, 40) is more than 5 pixels from the touch at (10, 10).
            Assert.False(CMouse.IsTouched(new Vector2(40, 40), 5));
            Assert.False(CMouse.WasJustTapped());

            // MonoGame still lists a released touch for one frame; the tap counts once it has gone.
            game.Run(() => Touch(1, TouchLocationState.Released, new Vector2(15, 10)));
            Frame(1.2);
            Frame(1.3);
            Assert.True(CMouse.WasJustTapped());
            Assert.True(CMouse.WasJustTapped(area));
            // A tap is reported for one frame only.
            Frame(1.4);
            Assert.False(CMouse.WasJustTapped());

            // A touch that drifts more than 25 pixels is no tap.
            game.Run(() => Touch(2, TouchLocationState.Pressed, new Vector2(10, 10)));
            Frame(2.0);
            game.Run(() => Touch(2, TouchLocationState.Moved, new Vector2(40, 10)));
            // This move puts the touch 30 pixels from where it was pressed.
            Frame(2.1);
            game.Run(() => Touch(2, TouchLocationState.Released, new Vector2(40, 10)));
            Frame(2.2);
            Frame(2.3);
            Assert.False(CMouse.WasJustTapped());
        }

        [Fact]
        public void CursorIsDrawnAtThePositionAndNeedsASpriteBatch()
        {
            CMouse.Sprite = game.Solid(2, 2, Color.Red);
            CMouse.SpriteBatch = null;
            // Assert.Throws requires exactly System.Exception, so CMouse.Draw with no SpriteBatch
            // throws that type and not a subclass.
            Assert.Throws<Exception>(() => game.Run(CMouse.Draw));

            Color[] pixels = game.Render(200, 200, () =>
            {
                CMouse.SpriteBatch = SpriteDrawer.StaticDrawer;
                SpriteDrawer.StaticDrawer.Begin();
                CMouse.Draw();
                SpriteDrawer.StaticDrawer.End();
            });
            // The 2x2 sprite covers pixels 100 and 101 on both axes, so it is drawn with its
            // top-left at the pointer (100, 100).
            Assert.Equal(Color.Red, pixels[101 * 200 + 101]);
            Assert.Equal(Color.Transparent, pixels[102 * 200 + 102]);
        }
    }
}
