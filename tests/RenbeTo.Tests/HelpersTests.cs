/*
 * Covers the library's standalone helpers: segment geometry and vector extensions, random ranges,
 * RGB and HSV conversion, enum length, delimiter splitting, byte serialisation, MaxBy and MinBy,
 * image desaturation and rectangle outlines. The expected values are worked by hand, so each
 * assertion also records a convention the helper follows.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class HelpersTests
    {
        private readonly GameFixture game;

        public HelpersTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void GeometryOfSegmentsAndVectors()
        {
            var across = new Line(0, 0, 2, 0);
            // FindIntersection returns the point where two segments cross. It returns null when
            // the crossing lies beyond a segment (x = 3 is past the end at 2), and also for two
            // identical collinear segments.
            Assert.Equal(new Vector2(1, 0), MathUtil.FindIntersection(across, new Line(1, -1, 1, 1)));
            Assert.Null(MathUtil.FindIntersection(across, new Line(3, -1, 3, 1)));
            Assert.Null(MathUtil.FindIntersection(across, new Line(0, 0, 2, 0)));
            Assert.Equal(new Vector2(0, -1), across.Normal);

            var line = new Line(0, 0, 4, 0);
            // DistanceToLine measures to the infinite line, so (6, 3) is 3 away.
            // DistanceToLineSegment measures to the nearest end (4, 0), giving sqrt(4 + 9) =
            // sqrt(13). Line.DistanceToPoint returns the perpendicular distance only where the
            // foot falls on the segment, and positive infinity otherwise.
            Assert.Equal(3, MathUtil.DistanceToLine(line, new Vector2(6, 3)));
            Assert.Equal(Math.Sqrt(13), MathUtil.DistanceToLineSegment(line, new Vector2(6, 3)), 4);
            Assert.Equal(3, line.DistanceToPoint(new Vector2(1, 3)));
            Assert.Equal(float.PositiveInfinity, line.DistanceToPoint(new Vector2(6, 3)));

            // Projecting (3, 4) onto (2, 0) gives (3, 0). Projecting onto a zero vector throws
            // ArgumentOutOfRangeException.
            Assert.Equal(new Vector2(3, 0), MathUtil.Project(new Vector2(3, 4), new Vector2(2, 0)));
            Assert.Throws<ArgumentOutOfRangeException>(() => MathUtil.Project(Vector2.One, Vector2.Zero));
            Assert.Equal(new Vector2(3, 0), new Vector2(3, 4).ProjectOnto(new Vector2(2, 0)));
            Assert.Equal(2, MathUtil.FromPolar(MathHelper.PiOver2, 2).Y, 4);
            // The vector-by-vector cross product is a scalar. Crossing a vector with a scalar
            // gives (0, -1) or (0, 1) depending on which operand comes first.
            Assert.Equal(1, MathUtil.Cross(Vector2.UnitX, Vector2.UnitY));
            Assert.Equal(new Vector2(0, -1), MathUtil.Cross(Vector2.UnitX, 1));
            Assert.Equal(new Vector2(0, 1), MathUtil.Cross(1, Vector2.UnitX));

            // ToPoint truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
            Assert.Equal(new Point(2, -2), new Vector2(2.9f, -2.9f).ToPoint());
            Assert.Equal(MathHelper.PiOver2, new Vector2(0, 3).ToOrientation());
            Assert.Equal(Vector2.Zero, Vector2.Zero.Scale(5));
            // Clamp keeps the direction and limits the length to between 5 and 10, so 3 becomes 5
            // and 30 becomes 10. Scaling the zero vector leaves it zero.
            Assert.Equal(new Vector2(0, 5), new Vector2(0, 3).Clamp(5, 10));
            Assert.Equal(new Vector2(0, 10), new Vector2(0, 30).Clamp(5, 10));
            var rect = new Rectangle(1, 2, 3, 4);
            // Corners use y-down coordinates: the bottom is y + height = 6 and the right is x +
            // width = 4.
            Assert.Equal(new[] { new Vector2(1, 2), new Vector2(4, 2), new Vector2(1, 6), new Vector2(4, 6) },
                         new[] { rect.TopLeft(), rect.TopRight(), rect.BottomLeft(), rect.BottomRight() });
            Assert.Equal(new[,] { { 1, 4 }, { 2, 5 }, { 3, 6 } }, new[,] { { 1, 2, 3 }, { 4, 5, 6 } }.Transpose());
        }

        [Fact]
        public void RandomValuesStayInTheirRanges()
        {
            // The fixed seed makes every run draw the same values. The 2.0001 bound leaves room
            // for float rounding in the length.
            var random = new Random(1);
            for (int i = 0; i < 200; i++)
            {
                float value = random.NextFloat(2, 6);
                Assert.InRange(value, 2, 6);
                Assert.InRange(random.NextFloat(3), 0, 3);
                Assert.InRange(random.NextVector2(1, 2).Length(), 1, 2.0001f);
                Assert.InRange(random.NextVector2(2).Length(), 0, 2.0001f);
            }
        }

        [Fact]
        public void ColoursEnumsBytesAndSelection()
        {
            // Hue is given in sixths of a turn from 0 to 6, not in degrees: (255, 0, 128) gives
            // 5.5 and blue gives 4. Grey has hue and saturation 0, and the six sample colours
            // convert back exactly.
            Assert.Equal(new Vector3(5.5f, 1, 1), new Color(255, 0, 128).ToHSV(), new Vector3Comparer());
            Assert.Equal(new Vector3(4, 1, 1), Util.ColorToHSV(Color.Blue));
            Assert.Equal(new Vector3(0, 0, 0.5f), Util.ColorToHSV(new Color(0.5f, 0.5f, 0.5f)), new Vector3Comparer());
            Assert.Equal(new Color(255, 127, 0), Util.HSVToColor(new Vector3(0.5f, 1, 1)));
            foreach (Color color in new[] { Color.Red, Color.Lime, Color.Blue, Color.Orange, Color.Purple, Color.Teal })
                Assert.Equal(color, Util.HSVToColor(Util.ColorToHSV(color)));

            // AchievementState has five values, and GetLength on any one of them gives the same
            // count.
            Assert.Equal(5, Util.GetEnumLength(typeof(AchievementState)));
            Assert.Equal(5, AchievementState.Waiting.GetLength());
            // Each delimiter stays at the end of its piece, so ",," gives two pieces of "," and an
            // empty string gives none.
            Assert.Equal(new List<string> { "a,", "b.", "c" }, Util.SplitWithDelimiters("a,b.c", ',', '.'));
            Assert.Equal(new List<string> { ",", "," }, Util.SplitWithDelimiters(",,", ','));
            Assert.Empty(Util.SplitWithDelimiters("", ','));

            // GetBytes produces a sequence that ToArray collects, and ToVector2 and ToVector4 read
            // it back starting at offset 0.
            byte[] bytes = new Vector2(1.5f, -2).GetBytes().ToArray();
            Assert.Equal(new Vector2(1.5f, -2), Serializer.ToVector2(bytes, 0));
            byte[] four = new Vector4(1, 2, 3, 4).GetBytes().ToArray();
            Assert.Equal(new Vector4(1, 2, 3, 4), Serializer.ToVector4(four, 0));

            var words = new[] { "bb", "a", "cc", "ddd", "e" };
            // On ties MaxBy and MinBy return the first element with the extreme key, such as "bb"
            // before "cc". An empty source throws InvalidOperationException and a null source
            // throws ArgumentNullException.
            Assert.Equal("ddd", words.MaxBy(w => w.Length));
            Assert.Equal("a", words.MinBy(w => w.Length));
            Assert.Equal("bb", Extensions.MaxBy(new[] { "bb", "cc" }, w => w.Length));
            Assert.Throws<InvalidOperationException>(() => Extensions.MinBy(new string[0], w => w.Length));
            Assert.Throws<ArgumentNullException>(() => Extensions.MaxBy((string[])null, w => w.Length));
        }

        /// <summary>
        /// Colours converted to HSV are compared within 0.01. GetHashCode always returns 0 so that
        /// Equals alone decides.
        /// </summary>
        private class Vector3Comparer : IEqualityComparer<Vector3>
        {
            public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 1e-2f; }
            public int GetHashCode(Vector3 v) { return 0; }
        }

        [Fact]
        public void ReduceSaturationGreysTheImageAndKeepsAlpha()
        {
            Color[] pixels = game.Run(() =>
            {
                var texture = new Texture2D(game.Device, 2, 1);
                texture.SetData(new[] { Color.Red, new Color(0, 0, 255, 100) });
                Image grey = Util.ReduceSaturation(new Image(texture));
                var result = new Color[2];
                grey.Texture.GetData(result);
                return result;
            });
            Assert.Equal(new Color(162, 113, 113), pixels[0]);
            // Red turns greyish rather than fully grey, and the second pixel keeps its alpha of
            // 100.
            Assert.Equal(100, pixels[1].A);
        }

        [Fact]
        public void RectanglesAreOutlinedWithLines()
        {
            Color[] pixels = game.Render(20, 20, () =>
            {
                SpriteDrawer.StaticDrawer.Begin();
                SpriteDrawer.StaticDrawer.SpriteBatch.DrawRectangle(new Rectangle(4, 4, 10, 8), Color.Red);
                SpriteDrawer.StaticDrawer.End();
            });
            // One point is sampled on each side of the rectangle (4, 4, 10, 8), and the inside
            // point (8, 8) stays transparent because only the outline is drawn.
            Assert.Equal(Color.Red, pixels[4 * 20 + 8]);
            Assert.Equal(Color.Red, pixels[8 * 20 + 13]);
            Assert.Equal(Color.Red, pixels[11 * 20 + 8]);
            Assert.Equal(Color.Red, pixels[8 * 20 + 3]);
            Assert.Equal(Color.Transparent, pixels[8 * 20 + 8]);
        }
    }
}
