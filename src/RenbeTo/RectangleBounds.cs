/*
 * Axis-aligned integer rectangle used as bounds. Rectangle-rectangle and rectangle-line tests run
 * here, while circles, rotated rectangles and compounds run their own tests. GetNormal returns the
 * outward unit normal of the side nearest the position, and FromPositionAndSize builds a rectangle
 * around a point, centered by default.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    /// <summary>
    /// Represents the bounds of a rectangle.
    /// </summary>
    public class RectangleBounds : Bounds
    {
        /// <summary>
        /// The rectangle that forms the boundary.
        /// </summary>
        public readonly Rectangle Rect;

        public RectangleBounds(Rectangle rect)
        {
            Rect = rect;
        }

        public override bool IsColliding(CircleBounds other)
        {
            return other.IsColliding(this);
        }

        /// <summary>
        /// Colliding against another rectangle.
        /// (Simple mode).
        /// </summary>
        public override bool IsColliding(RectangleBounds other)
        {
            // Rectangle.Intersects uses strict comparisons, so rectangles that only share an edge
            // do not collide.
            return Rect.Intersects(other.Rect);
        }

        public override bool IsColliding(RotatedRectangleBounds other)
        {
            return other.IsColliding(this);
        }

        public override bool IsColliding(LineBounds other)
        {
            var a = other.Line.Start;
            var b = other.Line.End;

            var min = Vector2.Min(a, b);
            var max = Vector2.Max(a, b);

            var line = other.Line;
            // A hit is either the start point lying inside the rectangle or the segment crossing
            // one of the four edges. For each edge, FindXIntersect or FindYIntersect gives where
            // the extended line meets it, which must fall along that edge, and the edge itself
            // must lie within the segment's span. With Rect (0,0,10,10) and a line from (-5,5) to
            // (5,5), the left edge gives t = 0.5 and y = 5, inside 0..10, and x = 0 lies inside
            // -5..5, so they collide.
            return Rect.Contains((int)a.X, (int)a.Y) ||
                   (IsBetween(FindXIntersect(Rect.Left, line), Rect.Bottom, Rect.Top) &&
                    IsBetween(Rect.Left, min.X, max.X)) ||
                   (IsBetween(FindXIntersect(Rect.Right, line), Rect.Bottom, Rect.Top) &&
                    IsBetween(Rect.Right, min.X, max.X)) ||
                   (IsBetween(FindYIntersect(Rect.Top, line), Rect.Left, Rect.Right) &&
                    IsBetween(Rect.Top, min.Y, max.Y)) ||
                   (IsBetween(FindYIntersect(Rect.Bottom, line), Rect.Left, Rect.Right) &&
                    IsBetween(Rect.Bottom, min.Y, max.Y));
        }

        public override bool IsColliding(CompoundBounds other)
        {
            return other.IsColliding(this);
        }

        public override bool ContainsPoint(Vector2 point)
        {
            return Rect.Contains(point.ToPoint());
        }

        public override Vector2 GetNormal(Vector2 position)
        {
            var left = new Line(Rect.Left, Rect.Top, Rect.Left, Rect.Bottom);
            var right = new Line(Rect.Right, Rect.Top, Rect.Right, Rect.Bottom);
            var top = new Line(Rect.Left, Rect.Top, Rect.Right, Rect.Top);
            var bottom = new Line(Rect.Left, Rect.Bottom, Rect.Right, Rect.Bottom);

            float dLeft = MathUtil.DistanceToLine(left, position);
            float dRight = MathUtil.DistanceToLine(right, position);
            float dTop = MathUtil.DistanceToLine(top, position);
            float dBottom = MathUtil.DistanceToLine(bottom, position);

            // Ties go to the first match in the order left, right, top, bottom; Top has the
            // smaller Y, so its outward normal is -UnitY.
            if (IsSmallest(dLeft, dRight, dTop, dBottom)) return -Vector2.UnitX;
            if (IsSmallest(dRight, dLeft, dTop, dBottom)) return Vector2.UnitX;
            if (IsSmallest(dTop, dLeft, dRight, dBottom)) return -Vector2.UnitY;
            return Vector2.UnitY;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Each side is a 3-pixel strip; the bottom and right strips start at Bottom and Right,
            // so they lie just outside the rectangle.
            spriteBatch.Draw(LibraryMain.Pixel, new Rectangle(Rect.Left, Rect.Top, Rect.Width, 3), Color.Red);
            spriteBatch.Draw(LibraryMain.Pixel, new Rectangle(Rect.Left, Rect.Top, 3, Rect.Height), Color.Red);
            spriteBatch.Draw(LibraryMain.Pixel, new Rectangle(Rect.Left, Rect.Bottom, Rect.Width, 3), Color.Red);
            spriteBatch.Draw(LibraryMain.Pixel, new Rectangle(Rect.Right, Rect.Top, 3, Rect.Height), Color.Red);
        }

        private static bool IsBetween(float value, int min, int max)
        {
            // Accepts the range in either order, because callers pass Bottom before Top and Left
            // before Right, which puts the larger value first.
            return (value >= min && value <= max) || value >= max && value <= min;
        }

        private static bool IsBetween(int value, float min, float max)
        {
            // This overload needs min <= max, which callers get from Vector2.Min and Vector2.Max.
            return value >= min && value <= max;
        }

        private static float FindXIntersect(float x, Line line)
        {
            // Gives the Y where the extended line crosses the vertical line at x; for a vertical
            // segment the division by zero yields an infinity or NaN, which fails every IsBetween
            // comparison.
            return MathHelper.Lerp(line.Start.Y, line.End.Y, (x - line.Start.X) / (line.End.X - line.Start.X));
        }

        private static float FindYIntersect(float y, Line line)
        {
            return MathHelper.Lerp(line.Start.X, line.End.X, (y - line.Start.Y) / (line.End.Y - line.Start.Y));
        }

        private static bool IsSmallest(float value, float other1, float other2, float other3)
        {
            return value <= other1 &&
                   value <= other2 &&
                   value <= other3;
        }

        public static RectangleBounds FromPositionAndSize(Vector2 position, Vector2 size, Vector2? origin = null)
        {
            // The origin defaults to half the size, making position the center: position (100,50)
            // and size (20,10) give left 90, top 45, 20 by 10.
            origin = origin ?? size/2;

            int left = (int)(position.X - origin.Value.X);
            int top = (int)(position.Y - origin.Value.Y);
            int width = (int)(size.X);
            int height = (int)(size.Y);

            return new RectangleBounds(new Rectangle(left, top, width, height));
        }
    }
}
