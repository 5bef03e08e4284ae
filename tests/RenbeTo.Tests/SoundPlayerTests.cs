/*
 * Checks that a SoundPlayer plays at most once until the static Update clears it, whichever Play
 * overload is used, and that players do not block each other.
 */
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class SoundPlayerTests
    {
        private readonly GameFixture game;

        public SoundPlayerTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void EachSoundPlaysAtMostOnceBetweenTwoUpdates()
        {
            game.Run(() =>
            {
                // 4410 bytes of silent 16-bit mono PCM at 22050 Hz make a 0.1 s sound.
                var beep = new SoundPlayer(new SoundEffect(new byte[4410], 22050, AudioChannels.Mono));
                var other = new SoundPlayer(new SoundEffect(new byte[4410], 22050, AudioChannels.Mono));
                Assert.True(beep.Play());
                Assert.False(beep.Play());
                Assert.False(beep.Play(1, 0, 0));
                Assert.True(other.Play(0.5f, 0, -1));
                SoundPlayer.Update();
                Assert.True(beep.Play(1, 0, 0));
                Assert.True(other.Play());
            });
        }
    }
}
