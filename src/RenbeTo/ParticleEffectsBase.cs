using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace RenbeTo
{
    /// <summary>
    /// The state of a particle that carries none.
    /// </summary>
    public struct EmptyParticleState
    {
    }

    /// <summary>
    /// A pool of at most capacity particles, each moved by the update callback and drawn through
    /// the drawer's SpriteBatch, which must be begun.
    /// </summary>
    public class ParticleEffects<TState>
    {
        public class Particle
        {
            public Image Image;
            public Vector2 Position;
            public float Orientation;
            public float Scale;
            public Color Tint;
            /// <summary>
            /// The number of updates the particle lives.
            /// </summary>
            public float Duration;
            /// <summary>
            /// 0 when made, 1 at its end.
            /// </summary>
            public float PercentLife;
            public TState State;

            internal int Age;
        }

        private readonly int capacity;
        private readonly SpriteDrawer drawer;
        private readonly Action<Particle> updateParticle;
        /// <summary>
        /// Oldest first, so the first one is replaced when the pool is full.
        /// </summary>
        private readonly List<Particle> particles = new List<Particle>();

        public ParticleEffects(int capacity, SpriteDrawer drawer, Action<Particle> updateParticle)
        {
            this.capacity = capacity;
            this.drawer = drawer;
            this.updateParticle = updateParticle;
        }

        public void CreateParticle(Image texture, Vector2 position, Color tint, float duration, float scale, TState state, float theta = 0)
        {
            if (particles.Count >= capacity)
                particles.RemoveAt(0);
            particles.Add(new Particle
            {
                Image = texture, Position = position, Orientation = theta, Scale = scale,
                Tint = tint, Duration = duration, State = state
            });
        }

        /// <summary>
        /// Calls the callback for each particle, then ages it by one update; a particle that has
        /// lived Duration updates is removed.
        /// </summary>
        public void Update()
        {
            foreach (Particle particle in particles)
            {
                updateParticle(particle);
                particle.Age++;
                particle.PercentLife = Math.Min(1f, particle.Age / particle.Duration);
            }
            particles.RemoveAll(particle => particle.Age >= particle.Duration);
        }

        public void Draw()
        {
            foreach (Particle particle in particles)
                particle.Image.Draw(drawer.SpriteBatch, particle.Position, particle.Orientation, particle.Scale, particle.Tint);
        }
    }
}
