/*
 * Runs a small interactive demo of the library. LoadContent sets up the library's global state,
 * builds a full-window canvas, generates a four-frame sprite sheet in code and sets up a looping
 * movement path. Update reads input through the library, draws mouse strokes onto the canvas and
 * advances the animation and the path. Draw paints the canvas and then the animated sprite at the
 * path's current position. LibraryMain.Initialize and SpriteDrawer.Initialize must run before any
 * drawing or input reading, and LibraryMain.Update must run first in each frame so that mouse and
 * keyboard state are current.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RenbeTo.Graphics;
using RenbeTo.Input;
using XNATweener;

namespace RenbeTo.Example
{
    /// <summary>
    /// The start-up and per-frame loop a game needs: drag with the left button to draw on the
    /// canvas, watch the animation move back and forth, press Escape to quit.
    /// </summary>
    public class ExampleGame : Game
    {
        private static readonly Color[] frameColors = { Color.Red, Color.Orange, Color.Yellow, Color.Lime };

        private Canvas canvas;
        private Animation animation;
        private Vector2TweenerChain movement;

        public ExampleGame()
        {
            // The manager is not stored because constructing it with this game attaches it to the
            // game, and that is what provides GraphicsDevice.
            new GraphicsDeviceManager(this);
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            LibraryMain.Initialize(GraphicsDevice);
            SpriteDrawer.Initialize(GraphicsDevice, new[] { SpriteDrawer.StaticDrawer });

            canvas = new Canvas(GraphicsDevice, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            canvas.Clear(Color.CornflowerBlue);

            // Four 32x32 frames side by side, each a coloured square with a dark border.
            var texture = new Texture2D(GraphicsDevice, 128, 32);
            var pixels = new Color[128 * 32];
            for (int i = 0; i < pixels.Length; i++)
            {
                // The texture is 128 pixels wide, so x = i % 32 is the column within one frame and
                // y = i / 128 is the row. For example, i = 200 gives x = 8 and y = 1, which falls
                // in the border because y < 3.
                int x = i % 32, y = i / 128;
                bool border = x < 3 || x > 28 || y < 3 || y > 28;
                // (i % 128) / 32 turns the texture column into a frame index from 0 to 3. For
                // example, column 70 gives frame 2, which is Yellow.
                pixels[i] = border ? Color.DarkSlateGray : frameColors[(i % 128) / 32];
            }
            texture.SetData(pixels);
            animation = new Animation(new SpriteSheet(texture, new Vector2(32, 32), 8));

            movement = new Vector2TweenerChain(new Vector2(100, 400));
            // The chain moves from (100, 400) to (700, 400) in 2 seconds and back in 2 more,
            // easing at both ends, and IsLooping repeats it.
            movement.Add(new Vector2(700, 400), 2, Sinusoidal.EaseInOut)
                    .Add(new Vector2(100, 400), 2, Sinusoidal.EaseInOut);
            movement.IsLooping = true;
        }

        protected override void Update(GameTime gameTime)
        {
            LibraryMain.Update(gameTime);
            if (CKeyboard.State.IsKeyDown(Keys.Escape))
                Exit();

            if (CMouse.State.LeftButton == ButtonState.Pressed)
                canvas.DrawLine(CMouse.Position - CMouse.RelativePosition, CMouse.Position, Color.White);

            animation.Update();
            // The chain advances by real elapsed seconds, so its 2-second legs last 2 seconds
            // whatever the frame rate.
            movement.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            Window.Title = "RenbeTo example - " + LibraryMain.Framerate + " fps";
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            canvas.Draw();

            SpriteDrawer.BeginAll();
            // The sprite is drawn centred on the path position at twice its size with no rotation,
            // matching the Draw form that ImageTests checks.
            animation.Draw(SpriteDrawer.StaticDrawer, movement.Position, 0, 2, Color.White);
            SpriteDrawer.EndAll();
            base.Draw(gameTime);
        }

        public static void Main()
        {
            using (var game = new ExampleGame())
                game.Run();
        }
    }
}
