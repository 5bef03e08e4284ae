using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace RenbeTo.Tests
{
    /// <summary>
    /// One MonoGame Game with a real device, running its loop on its own thread. MonoGame does GL
    /// work only on the thread that made the Game, so every test hands its work to Run, which the
    /// game's Update carries out; the loop pumps the window's input events between two frames.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly ManualResetEventSlim started = new ManualResetEventSlim();
        private readonly Thread thread;

        private class TestGame : Game
        {
            private readonly GameFixture fixture;

            public TestGame(GameFixture fixture)
            {
                this.fixture = fixture;
                new GraphicsDeviceManager(this);
            }

            protected override void Initialize()
            {
                base.Initialize();
                LibraryMain.Initialize(GraphicsDevice);
                SpriteDrawer.Initialize(GraphicsDevice, new[] { SpriteDrawer.StaticDrawer, Achievement.Drawer });
                fixture.started.Set();
            }

            protected override void Update(GameTime gameTime)
            {
                while (fixture.work.TryTake(out Action action))
                    action();
            }
        }

        private Game game;
        private Exception startError;

        public GraphicsDevice Device { get { return game.GraphicsDevice; } }

        public GameFixture()
        {
            thread = new Thread(() =>
            {
                try
                {
                    game = new TestGame(this);
                    game.Run();
                }
                catch (Exception e)
                {
                    startError = e;
                    started.Set();
                }
            });
            thread.Start();
            started.Wait();
            if (startError != null)
                throw startError;
        }

        public void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        public T Run<T>(Func<T> function)
        {
            T result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { result = function(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        /// <summary>
        /// Drives the X display's pointer or keyboard with xdotool, then lets the game loop pump
        /// frames until MonoGame's mouse or keyboard state shows the change (the X server and SDL
        /// pass it on in their own time).
        /// </summary>
        public void Input(string xdotoolArguments)
        {
            Func<object> read = () => Tuple.Create(Mouse.GetState(), Keyboard.GetState());
            object before = Run(read);
            Process.Start("xdotool", xdotoolArguments).WaitForExit();
            var watch = Stopwatch.StartNew();
            while (Run(read).Equals(before) && watch.Elapsed.TotalSeconds < 5)
            {
            }
        }

        /// <summary>
        /// Draws into a cleared, transparent render target on the game's thread and reads its
        /// pixels back, row by row.
        /// </summary>
        public Color[] Render(int width, int height, Action draw)
        {
            return Run(() =>
            {
                using (var target = new RenderTarget2D(Device, width, height))
                {
                    Device.SetRenderTarget(target);
                    Device.Clear(Color.Transparent);
                    draw();
                    Device.SetRenderTarget(null);
                    var pixels = new Color[width * height];
                    target.GetData(pixels);
                    return pixels;
                }
            });
        }

        /// <summary>
        /// A texture of the given size filled with one colour.
        /// </summary>
        public Texture2D Solid(int width, int height, Color color)
        {
            return Run(() =>
            {
                var texture = new Texture2D(Device, width, height);
                var pixels = new Color[width * height];
                Array.Fill(pixels, color);
                texture.SetData(pixels);
                return texture;
            });
        }

        public void Dispose()
        {
            Run(() => game.Exit());
            thread.Join();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
