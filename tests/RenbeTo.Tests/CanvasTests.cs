/*
 * Checks Canvas. Points, lines and rectangles are written straight into its DynamicTexture and can
 * be read through the indexer before any Draw, and Draw then shows them on screen. The render
 * target is larger than the canvas, so pixels outside the canvas stay transparent.
 */
using Microsoft.Xna.Framework;
using RenbeTo.Graphics;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class CanvasTests
    {
        private readonly GameFixture game;

        public CanvasTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void PointsLinesAndRectanglesAreDrawnOntoTheCanvas()
        {
            Canvas canvas = game.Run(() => new Canvas(game.Device, 20, 20));
            canvas.Clear(Color.Black);
            canvas.DrawPoint(new Vector2(4, 4), Color.Red);
            // The two-pixel line from x = 2 to x = 17 covers x = 16 but not x = 18, so it stops at
            // its end point.
            canvas.DrawLine(new Vector2(2, 10), new Vector2(17, 10), Color.Lime, 2);
            canvas.DrawRectangle(new Rectangle(12, 2, 6, 5), Color.Blue, 1);
            Color[] pixels = game.Render(30, 30, canvas.Draw);

            Assert.Equal(Color.Red, pixels[4 * 30 + 4]);
            Assert.Equal(Color.Lime, pixels[10 * 30 + 16]);
            Assert.Equal(Color.Black, pixels[10 * 30 + 18]);
            Assert.Equal(Color.Blue, pixels[2 * 30 + 15]);
            Assert.Equal(Color.Blue, pixels[7 * 30 + 12]);
            // Only the rectangle's outline is drawn, so the inside point (15, 4) keeps the black
            // background.
            Assert.Equal(Color.Black, pixels[4 * 30 + 15]);
            // (25, 4) lies beyond the 20-pixel canvas inside the 30-pixel target.
            Assert.Equal(Color.Transparent, pixels[4 * 30 + 25]);

            // Edits made after a Draw show at the next Draw.
            canvas.Texture[0, 0] = Color.White;
            Assert.Equal(Color.White, game.Render(30, 30, canvas.Draw)[0]);
        }

        [Fact]
        public void PointsFadeAcrossTheirFringeAndStayOnTheCanvas()
        {
            Canvas canvas = game.Run(() => new Canvas(game.Device, 20, 20));
            canvas.Clear(Color.Black);
            // With size 4, a point at (10, 10) is full colour 1 pixel from its centre, blended
            // halfway toward the background 2 pixels out, and absent at 3 pixels.
            canvas.DrawPoint(new Vector2(10, 10), Color.White, 4);
            DynamicTexture texture = canvas.Texture;
            Assert.Equal(Color.White, texture[11, 10]);
            Assert.Equal(new Color(127, 127, 127, 254), texture[12, 10]);
            Assert.Equal(Color.Black, texture[13, 10]);

            canvas.DrawPoint(new Vector2(19, 0), Color.Red, 4);
            // Points partly or wholly off the canvas are clipped without error. (19, 0) still sets
            // the corner pixel, and (-50, -50) changes nothing.
            canvas.DrawPoint(new Vector2(-50, -50), Color.Red, 4);
            Assert.Equal(Color.Red, texture[19, 0]);
            Assert.Equal(Color.Black, texture[0, 0]);
        }
    }
}
