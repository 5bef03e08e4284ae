/*
 * Keeps library-wide state. Initialize stores the device, a 1x1 white texture and the viewport
 * size, and Update advances the mouse, keyboard and frame-rate counter once per frame. Initialize
 * must run before anything reads ScreenSize, such as Achievement.Trigger.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RenbeTo.Input;

namespace RenbeTo
{
    public static class LibraryMain
    {
        public static void Initialize(GraphicsDevice device)
        {
            GraphicsDevice = device;
            Pixel = new Texture2D(device, 1, 1);
            Pixel.SetData(new[] { Color.White });
            // Captured once, so later viewport changes are not reflected.
            ScreenSize = new Vector2(device.Viewport.Width, device.Viewport.Height);
        }
        public static void Update(GameTime gameTime)
        {
            CMouse.Update(gameTime); CKeyboard.Update(gameTime);
            framerateCounter.Update();
        }
        public static float Framerate { get { return framerateCounter.Framerate; } }

        internal static System.Random Random = new System.Random();
        internal static Texture2D Pixel;
        internal static GraphicsDevice GraphicsDevice;
        internal static Vector2 ScreenSize { get; private set; }

        private static FramerateCounter framerateCounter = new FramerateCounter();
    }
}
