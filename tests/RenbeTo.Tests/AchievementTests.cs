/*
 * Checks how achievement banners are shown. The constructor sets the static Image and Font that
 * every Achievement draws with. Shown renders one achievement into an 800x100 target and samples a
 * single pixel to see whether its banner is there. The tests call Update once per simulated frame
 * and record which banners are visible. Achievement's statics are shared by every test in the
 * "Game" collection, so this class sets them again each time it is constructed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class AchievementTests
    {
        private readonly GameFixture game;

        public AchievementTests(GameFixture game)
        {
            this.game = game;
            Achievement.Image = new Image(game.Solid(20, 20, Color.Red));
            // A minimal SpriteFont with the single glyph 'a' on a 1x1 texture lets the titles "a"
            // and "aa" be measured without loading any content.
            Achievement.Font = game.Run(() => new SpriteFont(new Texture2D(game.Device, 1, 1), new List<Rectangle> { new Rectangle(0, 0, 1, 1) },
                                                             new List<Rectangle> { new Rectangle(0, 0, 1, 1) }, new List<char> { 'a' },
                                                             1, 0, new List<Vector3> { new Vector3(0, 1, 0) }, 'a'));
        }

        /// <summary>
        /// Whether the achievement's banner covers the point on screen where it waits.
        /// </summary>
        private bool Shown(Achievement achievement)
        {
            Color[] pixels = game.Render(800, 100, () =>
            {
                Achievement.Drawer.Begin();
                achievement.Draw();
                Achievement.Drawer.End();
            });
            // Index y * width + x selects the point (400, 60). The pixel is red only where the
            // solid red banner image covers that point.
            return pixels[60 * 800 + 400] == Color.Red;
        }

        [Fact]
        public void AchievementsTriggeredTogetherShowOneBannerAfterTheOther()
        {
            var first = new Achievement("a", "first");
            var second = new Achievement("aa", "second");
            var list = new[] { first, second };
            first.Trigger();
            second.Trigger();
            var shown = new List<string>();
            // 250 updates sampled every 10 give 25 entries. The first banner is visible from
            // samples 2 to 7 (frames 20 to 70), and the second from samples 11 to 16 (frames 110
            // to 160).
            for (int frame = 0; frame < 250; frame++)
            {
                first.Update(list);
                second.Update(list);
                if (frame % 10 == 0)
                    shown.Add((Shown(first) ? "1" : "") + (Shown(second) ? "2" : ""));
            }
            // Descends for 20 updates, waits for 50 and rises for 20, then the next one does.
            Assert.Equal(new[] { "", "", "1", "1", "1", "1", "1", "1", "", "", "", "2", "2", "2", "2", "2", "2", "", "", "", "", "", "", "", "" }, shown);
            // Both achievements unlock at Trigger, even though the second one's banner waits its
            // turn.
            Assert.True(first.IsUnlocked && second.IsUnlocked);
        }

        [Fact]
        public void ASilentOrRepeatedTriggerShowsNoBanner()
        {
            var silent = new Achievement("a", "silent");
            // Trigger(false) unlocks without a banner. The later Trigger on an achievement that is
            // already unlocked shows none either.
            silent.Trigger(false);
            silent.Trigger();
            silent.Update(new[] { silent });
            // After 31 updates a normal banner would be in its waiting phase, so an absent banner
            // here means none was queued.
            for (int frame = 0; frame < 30; frame++)
                silent.Update(new[] { silent });
            Assert.True(silent.IsUnlocked);
            Assert.False(Shown(silent));
        }
    }
}
