using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    /// <summary>
    /// Extension helpers for Random, SpriteBatch, vectors, rectangles, 2D arrays, colours, enums,
    /// byte packing and keyed min/max selection.
    /// </summary>
    public static class Extensions
    {
        //RANDOM NUMBER GENERATION
        #region Random Number Generation
        /// <summary>
        /// Returns a random float between 0 and 1
        /// </summary>
        public static float NextFloat(this Random rand)
        {
            // NextDouble is in [0, 1), so the result is too, apart from rounding to float possibly
            // giving exactly 1.
            return (float)rand.NextDouble();
        }

        /// <summary>
        /// Returns a random float between 0 and maxValue
        /// </summary>
        public static float NextFloat(this Random rand, float maxValue)
        {
            return (float)rand.NextDouble() * maxValue;
        }

        /// <summary>
        /// Returns a random float between minValue and maxValue
        /// </summary>
        public static float NextFloat(this Random rand, float minValue, float maxValue)
        {
            // Scales [0, 1) onto [minValue, maxValue); with min 2 and max 6 a draw of 0.25 gives
            // 0.25 * 4 + 2 = 3. If min is above max the range simply runs backwards.
            return (float)rand.NextDouble() * (maxValue - minValue) + minValue;
        }
        #endregion

        //DRAWING
        #region DRAWING EXTENSIONS
        /// <summary>
        /// Draws a line by stretching the pixel. By default, the thickness is 2 pixels.
        /// </summary>
        public static void DrawLine(this SpriteBatch spriteBatch, Vector2 start, Vector2 end, Color color, float thickness = 2f)
        {
            // The edge vector gives both the rotation and the length of the stretched one-pixel
            // texture.
            Vector2 edge = end - start;
            // The origin (0, 0.5) centres the pixel vertically on the start point, so the
            // thickness spreads evenly on both sides of the line, and the X scale of edge.Length()
            // makes it reach the end point.
            spriteBatch.Draw(LibraryMain.Pixel, start, null, color,
               edge.ToOrientation(), new Vector2(0f, 0.5f),
               new Vector2(edge.Length(), thickness), SpriteEffects.None, 0f);
            

        }


        /// <summary>
        /// Draws the outline of a rectangle in a set color with a thickness of 2 pixels
        /// </summary>
        public static void DrawRectangle(this SpriteBatch spriteBatch, Rectangle rect, Color color)
        {

            // Corners use X + Width and Y + Height, the same as Right and Bottom, so the outline
            // sits on the outer edge of the rectangle.
            Vector2 tl = new Vector2(rect.X, rect.Y);
            Vector2 tr = new Vector2(rect.X + rect.Width, rect.Y);
            Vector2 bl = new Vector2(rect.X, rect.Y + rect.Height);
            Vector2 br = new Vector2(rect.X + rect.Width, rect.Y + rect.Height);

            // Each side is drawn with the default thickness of 2, centred on the edge, so half of
            // each line falls outside the rectangle.
            spriteBatch.DrawLine(tl, tr,color);
            spriteBatch.DrawLine(tr, br, color);
            spriteBatch.DrawLine(bl, br, color);
            spriteBatch.DrawLine(tl, bl, color);

        }
        #endregion

        //CONVERSIONS
        #region Conversions
        /// <summary>
        /// Converts a vector to its closest point representation.
        /// </summary>
        public static Point ToPoint(this Vector2 vector)
        {
            // The int cast truncates toward zero rather than rounding: (2.9, -2.9) becomes (2,
            // -2).
            return new Point((int)vector.X, (int)vector.Y);
        }

        /// <summary>
        /// Converts a point to its vector2 representation.
        /// </summary>
        public static Vector2 ToVector2(this Point point)
        {
            return new Vector2(point.X, point.Y);
        }

        /// <summary>
        /// Assuming this vector is the velocity of the object (in x and y values),
        /// this function returns the angle at which his object is rotated using a convention
        /// where the right side of the x axis is marked with zero offset, increasing in radians
        /// as the angle goes clockwise.
        /// </summary>
        public static float ToOrientation(this Vector2 vector)
        {
            // Atan2 returns a value in (-pi, pi]; with screen Y pointing down, a positive angle
            // turns clockwise. A zero vector gives 0.
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// Converts a given vector into a unit vector, then scales it to match the given magnitude. For zero 
        /// vectors, nothing happens.
        /// </summary>
        public static Vector2 Scale(this Vector2 vector, float magnitude)
        {
            // The zero check is needed because normalizing a zero vector would divide by zero.
            return vector == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(vector) * magnitude;
        }

        /// <summary>
        /// If the vector is outside the range of the min and max parameters, the vector is extended
        /// or shrunken until it falls within that range. Otherwise the vector is unchanged.
        /// </summary>
        public static Vector2 Clamp(this Vector2 vector, float min, float max)
        {
            float currentLength = vector.Length();
            // The length is limited to [min, max]; for a vector of length 3 with min 5 and max 10
            // the target length is 5.
            float targetLength = currentLength < min ? min : currentLength > max ? max : currentLength;

            // A zero vector stays zero even when min is above 0, because Scale cannot give it a
            // direction.
            return vector.Scale(targetLength);
        }

        /// <summary>
        /// This is the vector projection of v onto u. If u is zero, the denominator is 0 and the
        /// result is NaN.
        /// </summary>
        public static Vector2 ProjectOnto(this Vector2 v, Vector2 u)
        {
            return (Vector2.Dot(v, u) / Vector2.Dot(u, u)) * u;
        }


        /// <summary>
        /// Generates a new vector with a value between -maxLength and maxLength in both the X and Y.
        /// </summary>
        public static Vector2 NextVector2(this Random rand, float maxLength)
        {
            // The angle is uniform over the full circle; the length is uniform in [0, maxLength),
            // which puts more points near the centre than a uniform disc would.
            double angle = (rand.NextDouble() * 2d * Math.PI);
            float length = rand.NextFloat() * maxLength;
            return new Vector2(length * (float)(Math.Cos(angle)), length * (float)(Math.Sin(angle)));
        }

        /// <summary>
        /// Generates a new vector with a value between minLength and maxLength in both the X and Y.
        /// </summary>
        public static Vector2 NextVector2(this Random rand, float minLength, float maxLength)
        {
            double angle = (rand.NextDouble() * 2d * Math.PI);
            // The result lies in a ring from minLength to maxLength around the origin, not in a
            // square.
            float length = rand.NextFloat(minLength, maxLength);
            return new Vector2(length * (float)(Math.Cos(angle)), length * (float)(Math.Sin(angle)));
        }
        #endregion

        //RECTANGLE
        #region Rectangle
        /// <summary>
        /// Returns the top left corner of the given rectangle.
        /// </summary>
        public static Vector2 TopLeft(this Rectangle rect)
        {
            return new Vector2(rect.Left, rect.Top);
        }

        /// <summary>
        /// Returns the top right corner of the given rectangle.
        /// </summary>
        public static Vector2 TopRight(this Rectangle rect)
        {
            return new Vector2(rect.Right, rect.Top);
        }

        /// <summary>
        /// Returns the bottom left corner of the given rectangle.
        /// </summary>
        public static Vector2 BottomLeft(this Rectangle rect)
        {
            return new Vector2(rect.Left, rect.Bottom);
        }

        /// <summary>
        /// Returns the bottom right corner of the given rectangle.
        /// </summary>
        public static Vector2 BottomRight(this Rectangle rect)
        {
            return new Vector2(rect.Right, rect.Bottom);
        }
        #endregion

        //MATRIX
        #region Matrix

        /// <summary>
        /// Transposes a 2d matrix.
        /// </summary>
        public static T[,] Transpose<T>(this T[,] matrix)
        {
            // The new array has its dimensions swapped, so an array of 2 by 3 becomes one of 3 by
            // 2.
            T[,] newMatrix = new T[matrix.GetLength(1), matrix.GetLength(0)];
            for (int x = 0; x < matrix.GetLength(0); x++)
            {
                for (int y = 0; y < matrix.GetLength(1); y++)

                    newMatrix[y, x] = matrix[x, y];
            }
            return newMatrix;
        }
        #endregion

        //COLOR
        #region Color

        /// <summary>
        /// This converts a color object into its HSV representative, where the X value is between 0 and 360, and 
        /// everything else is between 0 and 1.
        /// </summary>
        public static Vector3 ToHSV(this Color color)
        {
            return Util.ColorToHSV(color);
        }
        



        #endregion

        //ENUM
        #region ENUM

        public static int GetLength(this Enum me)
        {
            Type t = me.GetType();
            // This counts the public static fields, which are the enum's members. Members that
            // share a value are each counted.
            return t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Count();
        }

        #endregion


        //Networking:
        public static List<byte> GetBytes(this Vector2 v)
        {
            // Packs X then Y as 4 bytes each in the machine's byte order, 8 bytes in total; the
            // reader must use the same order.
            List<byte> bytes = new List<byte>(BitConverter.GetBytes(v.X));
            bytes.AddRange(BitConverter.GetBytes(v.Y));

            return bytes;
        }

        public static List<byte> GetBytes(this Vector4 v)
        {
            // Packs X, Y, Z, W in that order, 16 bytes in total.
            List<byte> bytes = new List<byte>(BitConverter.GetBytes(v.X));
            bytes.AddRange(BitConverter.GetBytes(v.Y));
            bytes.AddRange(BitConverter.GetBytes(v.Z));
            bytes.AddRange(BitConverter.GetBytes(v.W));

            return bytes;
        }

        //Functional:
        public static TResult MaxBy<TResult, TKey>
    (this IEnumerable<TResult> source, Func<TResult, TKey> selector)
        {
            return MaxBy(source, selector, Comparer<TKey>.Default);
        }

        public static TResult MaxBy<TResult, TKey>
    (this IEnumerable<TResult> source, Func<TResult, TKey> selector,
     IComparer<TKey> comparer)
        {
            return MaxOrMinBy<TResult, TKey>(source, selector, comparer, 1);
        }

        public static TResult MinBy<TResult, TKey>
    (this IEnumerable<TResult> source, Func<TResult, TKey> selector)
        {
            return MinBy(source, selector, Comparer<TKey>.Default);
        }

        public static TResult MinBy<TResult, TKey>
(this IEnumerable<TResult> source, Func<TResult, TKey> selector,
 IComparer<TKey> comparer)
        {
            return MaxOrMinBy<TResult, TKey>(source, selector, comparer, -1);
        }

        private static TResult MaxOrMinBy<TResult, TKey>
            (IEnumerable<TResult> source, Func<TResult, TKey> selector,
             IComparer<TKey> comparer, int sign)
        {

            // Throws on a null source and on an empty one, so the result always comes from the
            // sequence.
            if (source == null) throw new ArgumentNullException("Source");

            if (!source.Any()) throw new InvalidOperationException("Collection was empty.");

            // The sequence is enumerated more than once (Any, First, foreach), so a lazy or
            // one-shot source is evaluated several times.
            TResult result = source.First();

            TKey maxOrMinKey = selector(result);

            foreach (var item in source)
            {
                TKey itemKey = selector(item);
                // The sign turns the comparison around for MinBy. The strict > 0 test means that
                // among equal keys the first item wins.
                if (sign * comparer.Compare(itemKey, maxOrMinKey) > 0)
                {
                    result = item;
                    maxOrMinKey = itemKey;
                }
            }
            return result;
        }
    }

}
