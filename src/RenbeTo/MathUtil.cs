/*
 * Supplies 2D vector geometry on XNA's Vector2: polar conversion, segment intersection,
 * point-to-line distance, projection and 2D cross products. All four public distance methods go
 * through one private method. The only difference between them is whether the projection parameter
 * is clamped to the segment. Project uses IsNumber to reject results that contain NaN or infinity.
 */
using System;
using Microsoft.Xna.Framework;

namespace RenbeTo
{
    public static class MathUtil
    {
        /// <summary>
        /// The angle is in radians from the positive X axis, so angle 0 with magnitude 5 gives
        /// (5,0).
        /// </summary>
        public static Vector2 FromPolar(float angle, float magnitude)
        {
            return magnitude * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// Returns point of intersection if the given line segments intersect.
        /// </summary>
        public static Vector2? FindIntersection(Line a, Line b)
        {
            Vector2 p1 = a.Start;
            Vector2 p2 = a.End;
            Vector2 p3 = b.Start;
            Vector2 p4 = b.End;

            // After division by the shared denominator u, ud and ua are the crossing's positions
            // along a and b, as fractions from Start to End.
            float ud = (p4.X - p3.X) * (p1.Y - p3.Y) - (p4.Y - p3.Y) * (p1.X - p3.X);
            float ua = (p2.X - p1.X) * (p1.Y - p3.Y) - (p2.Y - p1.Y) * (p1.X - p3.X);
            float u = (p4.Y - p3.Y) * (p2.X - p1.X) - (p4.X - p3.X) * (p2.Y - p1.Y);

            // A zero denominator means the lines are parallel or collinear, overlapping ones
            // included, so no single point is returned.
            if (u == 0)
                return null;

            ud /= u;
            ua /= u;

            // The bounds are inclusive, so touching endpoints count. For a from (0,0) to (2,2) and
            // b from (0,2) to (2,0), u is -8 and ud and ua are both 0.5, giving (1,1).
            if (ud >= 0f && ud <= 1f && ua >= 0f && ua <= 1f)
            {
                return new Vector2()
                {
                    X = p1.X + ud * (p2.X - p1.X),
                    Y = p1.Y + ud * (p2.Y - p1.Y),
                };
            }
            else
            {
                return null;
            }
        }

        public static float DistanceToLine(Line line, Vector2 p)
        {
            Vector2 pOut;
            return DistanceToLine(line, p, out pOut, false);
        }

        public static float DistanceToLine(Line line, Vector2 p, out Vector2 closestPoint)
        {
            return DistanceToLine(line, p, out closestPoint, false);
        }

        public static float DistanceToLineSegment(Line line, Vector2 p)
        {
            Vector2 pOut;
            return DistanceToLine(line, p, out pOut, true);
        }

        public static float DistanceToLineSegment(Line line, Vector2 p, out Vector2 closestPoint)
        {
            return DistanceToLine(line, p, out closestPoint, true);
        }

        private static float DistanceToLine(Line line, Vector2 p, out Vector2 closestPoint, bool isLineSegment)
        {
            Vector2 v = line.Start;
            Vector2 w = line.End;

            // k is p's projection onto the line as a fraction of the Start-to-End length, found by
            // dividing the dot product by the squared length.
            float k = (p.X - v.X) * (w.X - v.X) + (p.Y - v.Y) * (w.Y - v.Y);
            k /= Vector2.DistanceSquared(v, w);

            // For line (0,0)-(4,0) and p (6,3), k is 1.5. The infinite line gives (6,0) at
            // distance 3, while clamping k to 1 gives (4,0) at about 3.61.
            if (isLineSegment)
                k = MathHelper.Clamp(k, 0f, 1f);

            closestPoint = v + k * (w - v);
            Console.WriteLine(closestPoint);
            Console.WriteLine(k);

            return Vector2.Distance(closestPoint, p);
        }



        /// <summary>
        /// Projects A onto B.
        /// </summary>
        public static Vector2 Project(Vector2 A, Vector2 B)
        {
            // With A (3,4) and B (2,0), the dot product 6 over the squared length 4 scales B by
            // 1.5, giving (3,0). A zero B divides zero by zero.
            Vector2 result = (Vector2.Dot(A, B) / B.LengthSquared()) * B;

            // Catches the NaN that a zero B produces, and any non-finite input, and throws
            // instead.
            if (!IsNumber(result))
                throw new ArgumentOutOfRangeException("B cannot be (0,0). Both A and B must contain real numbers.");

            return result;
        }

        public static bool IsNumber(Vector2 vect)
        {
            if (Single.IsInfinity(vect.X) || Single.IsInfinity(vect.Y) ||
                Single.IsNaN(vect.X) || Single.IsNaN(vect.Y))
                return false;

            return true;
        }

        public static float Cross(Vector2 a, Vector2 b)
        {
            // Returns the Z part of the 3D cross product; its sign tells which side of a the
            // vector b lies on.
            return a.X * b.Y - a.Y * b.X;
        }

        public static Vector2 Cross(Vector2 a, float s)
        {
            // Treats s as a vector along Z and returns a crossed with it. For a (1,0) and s 1 this
            // gives (0,-1), the opposite of Cross(s, a).
            return new Vector2(a.Y * s, -a.X * s);

        }

        public static Vector2 Cross(float s, Vector2 a)
        {
            return new Vector2(-a.Y * s, a.X * s);
        }
    }
}
