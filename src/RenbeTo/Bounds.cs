using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    /// <summary>
    /// Bounds represents a geometric object such as a rectangle or a circle.
    /// </summary>
    public abstract class Bounds
    {
        /* Methods - Abstract */

        /// <summary>
        /// Determines if the bounds are colliding with a CircleBounds.
        /// </summary>
        public abstract bool IsColliding(CircleBounds other);

        /// <summary>
        /// Determines if the bounds are colliding with a RectangleBounds.
        /// </summary>
        public abstract bool IsColliding(RectangleBounds other);

        /// <summary>
        /// Determines if the bounds are colliding with a RotatedRectangleBounds.
        /// </summary>
        public abstract bool IsColliding(RotatedRectangleBounds other);

        /// <summary>
        /// Determines if the bounds are colliding with a LineBounds.
        /// </summary>
        public abstract bool IsColliding(LineBounds other);

        /// <summary>
        /// Determines if the bounds are colliding with a CompoundBounds.
        /// </summary>
        public abstract bool IsColliding(CompoundBounds other);

        /// <summary>
        /// Determines if the bounds contain a point.
        /// </summary>
        public abstract bool ContainsPoint(Vector2 point);

        /// <summary>
        /// Gets the normal of the bounds given a position.
        /// </summary>
        public abstract Vector2 GetNormal(Vector2 position);

        /* Methods - Nonabstract */

        /// <summary>
        /// Determines if the bounds are colliding with other bounds.
        /// Use this method if you are unsure what type of bounds you have.
        /// The best time to use this method is when checking for collisions
        /// among many bounds.  Otherwise, you should use the overloaded versions
        /// of this method.
        /// </summary>
         public bool IsColliding(Bounds other)
         {
             // The runtime type of other selects the typed overload, and each subclass then
             // handles that pairing itself.
             if (other is CircleBounds)
                 return IsColliding(other as CircleBounds);
             else if (other is RectangleBounds)
                 return IsColliding(other as RectangleBounds);
             else if (other is RotatedRectangleBounds)
                 return IsColliding(other as RotatedRectangleBounds);
             else if (other is LineBounds) 
                 return IsColliding(other as LineBounds);
             else if (other is CompoundBounds)
                 return IsColliding(other as CompoundBounds);

             // This is reached when other is null or is a subclass not listed above. A new Bounds
             // type needs its own branch here.
             throw new Exception("Undefined Bounds type");
         }

        /// <summary>
        /// Draws the bounds' geometry.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {

        }
    }
}
