using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    /// <summary>
    /// Represents the bounds of a circle.
    /// </summary>
    public class CircleBounds : Bounds
    {
        /* Fields */

        /// <summary>
        /// The position of the circle.
        /// </summary>
        public readonly Vector2 Position;

        /// <summary>
        /// The radius of the circle.
        /// </summary>
        public readonly float Radius;

        /* Constructors */

        /// <summary>
        /// Creates circle bounds from a position and a radius.
        /// </summary>
        public CircleBounds(Vector2 position, float radius)
        {
            Position = position;
            Radius = radius;
        }

        /* Methods */

        public override bool IsColliding(CircleBounds other)
        {
            // Two circles collide when their centers are no further apart than the sum of their radii.
            return (Position - other.Position).Length() <= Radius + other.Radius;
        }

        /// <summary>
        /// The rectangle is grown by the radius on every side, and the circle hits when its center
        /// lies inside. Radius and center are truncated to int, so a radius of 2.9 grows it by 2.
        /// </summary>
        public override bool IsColliding(RectangleBounds other)
        {
            // Inflate the rectangle by the radius and test the circle's center against it.
            Rectangle collideArea = other.Rect;
            collideArea.Inflate((int)Radius, (int)Radius);
            return collideArea.Contains((int)Position.X, (int)Position.Y);
        }

        /// <summary>
        /// The rotated rectangle owns the test for this pairing.
        /// </summary>
        public override bool IsColliding(RotatedRectangleBounds other)
        {
            return other.IsColliding(this);
        }

        public override bool IsColliding(LineBounds other)
        {
            return other.IsColliding(this);
        }

        public override bool IsColliding(CompoundBounds other)
        {
            return other.IsColliding(this);
        }

        public override bool ContainsPoint(Vector2 point)
        {
            // The inequality is strict, so a point exactly on the circle is outside. IsColliding,
            // by contrast, counts touching.
            return Vector2.DistanceSquared(Position, point) < Radius * Radius;
        }

        public override Vector2 GetNormal(Vector2 position)
        {
            // When position equals the center the difference has zero length, and normalizing it
            // gives NaN components.
            return Vector2.Normalize(position - Position);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The texture is scaled by the diameter about origin (0.5, 0.5).
            spriteBatch.Draw(LibraryMain.Pixel,
                             Position,
                             null,
                             Color.Green,
                             0f,
                             new Vector2(0.5f),
                             2 * Radius,
                             SpriteEffects.None,
                             0);
        }
    }
}
