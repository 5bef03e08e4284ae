/*
 * Uses a Line segment as collision bounds. Circle and line tests are done here; tests against
 * rectangles, rotated rectangles and compounds are handed to those types.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    public class LineBounds : Bounds
    {
        public readonly Line Line;

        public LineBounds(Line line)
        {
            Line = line;
        }

        public override bool IsColliding(CircleBounds other)
        {
            float r = other.Radius;
            Vector2 c = other.Position;

            // The line normal is scaled to the radius and then flipped so it points from the
            // circle's center toward the line.
            Vector2 normal = r * Line.Normal;

            if (Vector2.Dot(Line.Start - c, normal) < 0) normal = -normal;
            // This holds when the line passes within the radius of the center; the two dot
            // products then require the center's projection to fall strictly between the
            // endpoints. For Start (0,0), End (10,0), a circle at (5,3) with radius 4 and
            // Line.Normal taken as (0,1): the normal becomes (0,-4), (Start - c - normal) dot
            // normal = (-5,1) dot (0,-4) = -4, and both end checks give 50, so they collide.
            if (Vector2.Dot(Line.Start - c - normal, normal) < 0)
                if (Vector2.Dot((Line.Start - Line.End), (c - Line.End)) > 0 &&
                    Vector2.Dot((Line.End - Line.Start), (c - Line.Start)) > 0) return true;
            // Otherwise the circle still collides when either endpoint lies within or on it.
            if (Vector2.DistanceSquared(c, (Line.Start)) <= r * r || Vector2.DistanceSquared(c, (Line.End)) <= r * r) return true;

            return false;
        }

        public override bool IsColliding(RectangleBounds other)
        {
            return other.IsColliding(this);
        }

        public override bool IsColliding(RotatedRectangleBounds other)
        {
            return other.IsColliding(this);
        }

        public override bool IsColliding(LineBounds other)
        {
            return MathUtil.FindIntersection(Line, other.Line) != null;
        }

        public override bool IsColliding(CompoundBounds other)
        {
            return other.IsColliding(this);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawLine(Line.Start, Line.End, Color.Magenta, 2f);
        }

        public override bool ContainsPoint(Vector2 point)
        {
            // A point counts only at a distance of exactly zero.
            return Line.DistanceToPoint(point) == 0;
        }

        public override Vector2 GetNormal(Vector2 position)
        {
            // The normal is turned to face the side of the line that position is on.
            return Vector2.Dot(position - Line.Start, Line.Normal) < 0 ? -Line.Normal : Line.Normal;
        }
    }
}
