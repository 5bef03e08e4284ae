/*
 * Checks that ParticleEffects runs its callback on every live particle each Update, draws
 * particles where the callback moved them, ages them out after their life in updates and keeps no
 * more than its capacity of two.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class ParticleEffectsTests
    {
        private readonly GameFixture game;

        public ParticleEffectsTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void ParticlesMoveByTheCallbackAgeOutAndStayWithinCapacity()
        {
            var image = new Image(game.Solid(2, 2, Color.White));
            var seen = new List<float>();
            var effects = new ParticleEffects(2, SpriteDrawer.StaticDrawer, particle =>
            {
                seen.Add(particle.PercentLife);
                particle.Position += new Vector2(10, 0);
            });
            effects.CreateParticle(image, new Vector2(5, 5), Color.Red, 3, 1);
            effects.CreateParticle(image, new Vector2(5, 15), Color.Lime, 3, 1);
            effects.CreateParticle(image, new Vector2(5, 25), Color.Blue, 1, 1);

            effects.Update();
            // Only two particles report, each with PercentLife 0 on its first Update.
            Assert.Equal(new[] { 0f, 0f }, seen);
            Color[] pixels = game.Render(40, 30, () =>
            {
                SpriteDrawer.StaticDrawer.Begin();
                effects.Draw();
                SpriteDrawer.StaticDrawer.End();
            });
            // Lime shows at x = 15, moved 10 from x = 5. Red is expected displaced by the third
            // particle created over capacity, and blue, with a life of 1, is gone after one
            // update.
            Assert.Equal(Color.Transparent, pixels[5 * 40 + 15]);
            Assert.Equal(Color.Lime, pixels[15 * 40 + 15]);
            Assert.Equal(Color.Transparent, pixels[25 * 40 + 15]);

            seen.Clear();
            effects.Update();
            effects.Update();
            effects.Update();
            // Only the lime particle, with a life of 3, still reports: 1/3 and 2/3 on the next two
            // calls and nothing on the third.
            Assert.Equal(new[] { 1f / 3, 2f / 3 }, seen);
        }
    }
}
