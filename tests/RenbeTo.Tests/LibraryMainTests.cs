/*
 * Runs the library's line drawing, per-frame input polling and frame counting inside the shared
 * game fixture, whose Render returns pixels row by row, so point (x, y) sits at index y * width +
 * x.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RenbeTo.Input;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class LibraryMainTests
    {
        private readonly GameFixture game;

        public LibraryMainTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void InitializedLibraryDrawsLinesWithItsPixel()
        {
            Color[] pixels = game.Render(20, 10, () =>
            {
                var batch = new SpriteBatch(game.Device);
                batch.Begin();
                batch.DrawLine(new Vector2(2, 5), new Vector2(18, 5), Color.Red);
                batch.End();
            });
            // Index 5 * 20 + 10 is (10, 5), midway along the line from (2, 5) to (18, 5). Row 4 at
            // x = 2 is expected red as well, while x = 19, past the end, and row 2 stay empty.
            Assert.Equal(Color.Red, pixels[5 * 20 + 10]);
            Assert.Equal(Color.Red, pixels[4 * 20 + 2]);
            Assert.Equal(Color.Transparent, pixels[5 * 20 + 19]);
            Assert.Equal(Color.Transparent, pixels[2 * 20 + 10]);
        }

        [Fact]
        public void UpdateReadsTheKeyboardAndMouseAndCountsFrames()
        {
            var time = new GameTime(TimeSpan.FromSeconds(10), TimeSpan.Zero);
            game.Run(() => Mouse.SetPosition(70, 30));
            game.Input("keydown a");
            game.Run(() => LibraryMain.Update(time));
            // After one Update the pressed key shows in State but not in LastState, which holds
            // the poll before it. The next Update moves it into LastState.
            Assert.True(CKeyboard.State.IsKeyDown(Keys.A));
            Assert.False(CKeyboard.LastState.IsKeyDown(Keys.A));
            Assert.Equal(new Vector2(70, 30), CMouse.Position);
            game.Run(() => LibraryMain.Update(time));
            Assert.True(CKeyboard.LastState.IsKeyDown(Keys.A));
            game.Input("keyup a");
            game.Run(() => { LibraryMain.Update(time); LibraryMain.Update(time); });
            Assert.False(CKeyboard.State.IsKeyDown(Keys.A));
            // Four Update calls were made, and at least two of them are expected inside the last
            // second.
            Assert.True(LibraryMain.Framerate >= 2);
        }

        [Fact]
        public void FramerateCountsTheUpdatesOfTheLastSecond()
        {
            var counter = new FramerateCounter();
            counter.Update(); counter.Update(); counter.Update();
            Assert.Equal(3, counter.Framerate);
            // Sleeping past one second drops the first three updates from the count, leaving only
            // the next one.
            Thread.Sleep(1100);
            counter.Update();
            Assert.Equal(1, counter.Framerate);
        }
    }
}
