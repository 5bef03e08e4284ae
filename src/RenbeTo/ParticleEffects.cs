/*
 * Specializes the generic particle system with EmptyParticleState, so callers with no per-particle
 * state can create particles; the overload supplies a fresh EmptyParticleState itself.
 */
using System;
using Microsoft.Xna.Framework;

namespace RenbeTo
{
    public class ParticleEffects : ParticleEffects<EmptyParticleState>
    {
        public ParticleEffects(int capacity, SpriteDrawer drawer, Action<Particle> updateParticle) 
            : base(capacity, drawer, updateParticle)
        {
        }

        public void CreateParticle(Image texture, Vector2 position, Color tint, float duration, float scale, float theta = 0)
        {
            CreateParticle(texture, position, tint, duration, scale, new EmptyParticleState(), theta);
        }
    }
}
