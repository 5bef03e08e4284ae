/*
 * Holds a fixed 2D segment and its unit normal, which is computed once at construction. It
 * measures a point's perpendicular distance by projecting the point onto the segment through T.
 */
using Microsoft.Xna.Framework;

namespace RenbeTo
{
    /// <summary>
    /// Represents a line in 2D space.
    /// </summary>
    public struct Line
    {
	    public readonly Vector2 Start, End;
        private Vector2 normal;
        public Vector2 Normal { get { return normal; } }
        public Line(Vector2 start, Vector2 end)
	    {
			this.Start = start;
			this.End = end;
			this.normal = Vector2.Zero;

			this.ComputeNormal();
	    }
		public Line(float x1, float y1, float x2, float y2)
		{
			this.Start = new Vector2(x1, y1);
			this.End = new Vector2(x2, y2);
			this.normal = Vector2.Zero;

			this.ComputeNormal();
		}
        private void ComputeNormal()
        {
            this.normal = Vector2.Normalize(Start - End);
			// Rotates the direction by 90 degrees: Start (0,0) and End (2,0) give the direction
			// (-1,0) and the normal (0,-1).
			this.normal = new Vector2(-normal.Y, normal.X);
        }
        public float DistanceToPoint(Vector2 point)
		{
			Vector2? intersection = IntersectionWithPoint(point);

			if (!intersection.HasValue)
			{
				// A zero-length line, or a point whose projection falls past either end, counts as
				// infinitely far.
				return float.PositiveInfinity;
			}

			return (point - intersection.Value).Length();
		}
	    public Vector2? IntersectionWithPoint(Vector2 point)
	    {
			float? t = T(point);
			// A t below 0 or above 1 puts the foot of the perpendicular beyond Start or End.
			if (t == null || t < 0 || t > 1) return null;
			float projectionX, projectionY;
			
			projectionX = Start.X + t.Value * (End.X - Start.X);
			projectionY = Start.Y + t.Value * (End.Y - Start.Y);

			return new Vector2(projectionX, projectionY);
	    }

        private float? T(Vector2 point)
        {
            float x1, x2, x3, y1, y2, y3;

            if ((End - Start).LengthSquared() == 0) return null;
            x1 = Start.X;
            x2 = End.X;
            x3 = point.X;
            y1 = Start.Y;
            y2 = End.Y;
            y3 = point.Y;

            // Dot product of (point - Start) with the direction, divided by the squared length:
            // Start (0,0), End (4,0) and point (1,3) give 4/16 = 0.25.
            return (((x3 - x1) * (x2 - x1) + (y3 - y1) * (y2 - y1)) / (End - Start).LengthSquared());
        }
    }
}
