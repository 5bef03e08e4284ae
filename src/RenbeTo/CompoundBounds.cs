/*
 * Combines several Bounds into one shape that collides with, or contains, whatever any of its
 * parts does. Each test forwards to the sub-bounds through Any, so an empty compound collides with
 * nothing and contains no point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    public class CompoundBounds : Bounds
    {
        // Holds the collision geometry of the object
        private List<Bounds> subBounds = new List<Bounds>();
        /// <summary>
        /// Skip(0) hands out an iterator over the list rather than the list itself, so callers
        /// cannot cast it back to List and change the parts.
        /// </summary>
        public IEnumerable<Bounds> SubBounds { get { return subBounds.Skip(0); } }

        public CompoundBounds(IEnumerable<Bounds> bounds)
        {
            // ToList copies the sequence, so later changes to the caller's collection do not reach
            // these bounds.
            subBounds = bounds.ToList();
        }

        public override bool IsColliding(CircleBounds other)
        {
            return subBounds.Any(bounds => bounds.IsColliding(other));
        }

        public override bool IsColliding(RectangleBounds other)
        {
            return subBounds.Any(bounds => bounds.IsColliding(other));
        }

        public override bool IsColliding(RotatedRectangleBounds other)
        {
            return subBounds.Any(bounds => bounds.IsColliding(other));
        }

        public override bool IsColliding(LineBounds other)
        {
            return subBounds.Any(bounds => bounds.IsColliding(other));
        }

        public override bool IsColliding(CompoundBounds other)
        {
            // Against another compound, each own part calls that compound's overload, which tests
            // it against every part there, so any touching pair of parts counts.
            return subBounds.Any(bounds => bounds.IsColliding(other));
        }

        public override bool ContainsPoint(Vector2 point)
        {
            return subBounds.Any(bounds => bounds.ContainsPoint(point));
        }

        public override Vector2 GetNormal(Vector2 position)
        {
            // The normal comes from the first part that contains the position; if none does, the
            // result is Vector2.Zero.
            var b = subBounds.FirstOrDefault(bs => bs.ContainsPoint(position));
            return b == null ? Vector2.Zero : b.GetNormal(position);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (var bounds in subBounds)
                bounds.Draw(spriteBatch);
        }
    }
}
