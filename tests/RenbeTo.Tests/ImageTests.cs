/*
 * Checks Animation and Image through the drawing forms of their shared IImage interface, using a
 * generated 8x8 sprite sheet. Centre draws an image at (4, 4) into an 8x8 target and reads the
 * middle pixel, whose colour identifies the frame being shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class ImageTests
    {
        private static readonly Color[] frameColors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow };
        private readonly GameFixture game;
        private readonly SpriteSheet sheet;

        /// <summary>
        /// An 8x8 sheet of four 4x4 frames: red, lime on the top row, blue, yellow below.
        /// </summary>
        public ImageTests(GameFixture game)
        {
            this.game = game;
            sheet = game.Run(() =>
            {
                var texture = new Texture2D(game.Device, 8, 8);
                var pixels = new Color[64];
                for (int i = 0; i < 64; i++)
                    pixels[i] = frameColors[(i / 8 / 4) * 2 + (i % 8) / 4];
                texture.SetData(pixels);
                return new SpriteSheet(texture, new Vector2(4, 4), 2);
            });
        }

        private Color Centre(IImage image)
        {
            return game.Render(8, 8, () =>
            {
                SpriteDrawer.StaticDrawer.Begin();
                image.Draw(SpriteDrawer.StaticDrawer, new Vector2(4, 4));
                SpriteDrawer.StaticDrawer.End();
            })[4 * 8 + 4];
        }

        [Fact]
        public void AnimationShowsEachFrameInTurnAndLoops()
        {
            var animation = new Animation(sheet);
            for (int update = 0; update < 10; update++)
            {
                // Each frame is shown for two updates: red at updates 0 and 1, lime at 2 and 3,
                // and so on. After 8 updates the animation has wrapped back to red and IsComplete
                // becomes true.
                Assert.Equal(frameColors[update / 2 % 4], Centre(animation));
                Assert.Equal(update >= 8, animation.IsComplete);
                animation.Update();
            }
            animation.Reset();
            Assert.Equal(Color.Red, Centre(animation));
            // The second constructor argument starts the animation at frame 3, which is yellow.
            Assert.Equal(Color.Yellow, Centre(new Animation(sheet, 3)));
        }

        [Fact]
        public void DrawFormsPlaceAndStretchTheFrameAsImageDoes()
        {
            var animation = new Animation(sheet, 2);
            var image = new Image(game.Solid(4, 4, Color.Blue));
            foreach (IImage drawn in new IImage[] { animation, image })
            {
                Color[] pixels = game.Render(16, 16, () =>
                {
                    SpriteBatch batch = SpriteDrawer.StaticDrawer;
                    SpriteDrawer.StaticDrawer.Begin();
                    // The destination-rectangle form stretches the 4x4 frame over (8, 8, 8, 8),
                    // covering (12, 12). The form with scale (2, 1) and a zero origin places it
                    // top-left at (0, 0), 8 wide and 4 tall. The form with a single scale centres
                    // it on (2, 12), covering x 0 to 3 and y 10 to 13.
                    drawn.Draw(batch, new Rectangle(8, 8, 8, 8), 0, Color.White);
                    drawn.Draw(batch, new Vector2(0, 0), 0, new Vector2(2, 1), Color.White, Vector2.Zero);
                    drawn.Draw(batch, new Vector2(2, 12), 0, 1, Color.White);
                    SpriteDrawer.StaticDrawer.End();
                });
                Assert.Equal(Color.Blue, pixels[12 * 16 + 12]);
                Assert.Equal(Color.Blue, pixels[3 * 16 + 5]);
                Assert.Equal(Color.Transparent, pixels[4 * 16 + 5]);
                Assert.Equal(Color.Transparent, pixels[1 * 16 + 8]);
                Assert.Equal(Color.Blue, pixels[10 * 16 + 0]);
                Assert.Equal(Color.Transparent, pixels[14 * 16 + 4]);
                Assert.Equal(new Vector2(4, 4), drawn.Size);
                // GetBoundingRect is centred on the position: scale 2 gives an 8x8 box starting at
                // (40 - 4, 72 - 4) = (36, 68).
                Assert.Equal(new Rectangle(36, 68, 8, 8), drawn.GetBoundingRect(new Vector2(40, 72), 2));
            }
            // The animation hands back the sheet's own texture instance.
            Assert.Same(sheet.Texture, animation.GetTexture());
        }
    }
}
