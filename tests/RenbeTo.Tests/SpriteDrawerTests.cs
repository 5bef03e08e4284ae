/*
 * Checks that each SpriteDrawer draws through its own Camera: the static drawer at the origin, and
 * a second one translated by (30, 10), in a 40 by 20 frame indexed y * 40 + x.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class SpriteDrawerTests
    {
        private readonly GameFixture game;

        public SpriteDrawerTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void EachDrawerDrawsThroughItsCamera()
        {
            var image = new Image(game.Solid(4, 4, Color.White));
            var moved = new SpriteDrawer(new Camera(Matrix.CreateTranslation(30, 10, 0)));
            Color[] pixels = game.Render(40, 20, () =>
            {
                SpriteDrawer.BeginAll();
                image.Draw(SpriteDrawer.StaticDrawer, new Rectangle(0, 0, 4, 4), 0, Color.Red);
                SpriteDrawer.EndAll();
                moved.Begin();
                image.Draw(moved, new Rectangle(0, 0, 4, 4), 0, Color.Blue);
                moved.End();
            });
            Assert.Equal(Color.Red, pixels[3 * 40 + 3]);
            // The translated 4 by 4 square covers x 30 to 33 and y 10 to 13, so (33, 13) is blue
            // while (34, 14) and (30, 9) are empty.
            Assert.Equal(Color.Blue, pixels[10 * 40 + 30]);
            Assert.Equal(Color.Blue, pixels[13 * 40 + 33]);
            Assert.Equal(Color.Transparent, pixels[14 * 40 + 34]);
            Assert.Equal(Color.Transparent, pixels[9 * 40 + 30]);
        }
    }
}
