/*
 * Checks every Bounds shape against every other. Shapes builds one shape of each kind around a
 * chosen point, and the tests check collisions in both directions, point containment, surface
 * normals and the coloured debug outline each shape draws. The fixture's Render draws into a small
 * target and returns its pixels row by row, so pixel (x, y) is at index y * width + x.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace RenbeTo.Tests
{
    [Collection("Game")]
    public class BoundsTests
    {
        private readonly GameFixture game;

        public BoundsTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// One shape of each kind, each holding or crossing (50, 50) plus offset.
        /// </summary>
        private static Bounds[] Shapes(Vector2 offset, bool rising)
        {
            // Around (50, 50) + offset the shapes are: a circle of radius 10, a 20x20 square, a
            // 20x10 rectangle turned 0.5 radians, a diagonal 40 pixels across, and a compound. The
            // compound's first circle sits at the offset itself, so only its second circle reaches
            // the other shapes.
            return new Bounds[]
            {
                new CircleBounds(new Vector2(50, 50) + offset, 10),
                new RectangleBounds(new Rectangle(40 + (int)offset.X, 40 + (int)offset.Y, 20, 20)),
                new RotatedRectangleBounds(new Rectangle(40 + (int)offset.X, 45 + (int)offset.Y, 20, 10), 0.5f),
                new LineBounds(rising ? new Line(new Vector2(30, 70) + offset, new Vector2(70, 30) + offset)
                                      : new Line(new Vector2(30, 30) + offset, new Vector2(70, 70) + offset)),
                new CompoundBounds(new Bounds[] { new CircleBounds(offset, 1),
                                                  new CircleBounds(new Vector2(50, 50) + offset, 5) })
            };
        }

        [Fact]
        public void EveryPairingCollidesWhenTouchingAndNotWhenApart()
        {
            Bounds[] shapes = Shapes(Vector2.Zero, false);
            Bounds[] touching = Shapes(new Vector2(3, 2), true);
            // An offset of 500 moves every shape, including the compound's first circle at (500,
            // 500), far from the originals.
            Bounds[] apart = Shapes(new Vector2(500, 500), true);
            foreach (Bounds a in shapes)
                foreach (int i in new[] { 0, 1, 2, 3, 4 })
                {
                    Assert.True(a.IsColliding(touching[i]), a.GetType().Name + " with " + touching[i].GetType().Name);
                    Assert.True(touching[i].IsColliding(a), touching[i].GetType().Name + " with " + a.GetType().Name);
                    Assert.False(a.IsColliding(apart[i]), a.GetType().Name + " apart from " + apart[i].GetType().Name);
                    Assert.False(apart[i].IsColliding(a), apart[i].GetType().Name + " apart from " + a.GetType().Name);
                }
        }

        [Fact]
        public void RotatedRectanglesMeetByCornerOrByCrossingEdges()
        {
            var diamond = new RotatedRectangleBounds(new Rectangle(0, 0, 20, 20), MathHelper.PiOver4);
            // The diamond's right corner, about (24.1, 10), pokes into each of these.
            var square = new RectangleBounds(new Rectangle(22, 0, 20, 20));
            var tilted = new RotatedRectangleBounds(new Rectangle(22, 0, 20, 20), 0.1f);
            Assert.True(diamond.IsColliding(square));
            Assert.True(square.IsColliding(diamond));
            Assert.True(diamond.IsColliding(tilted));
            // This square starts at x = 25, just past the diamond's corner at about 24.1, so the
            // two do not touch.
            Assert.False(diamond.IsColliding(new RectangleBounds(new Rectangle(25, 0, 20, 20))));
            // The square's corner (22, 0) lies outside the diamond.
            Assert.False(diamond.ContainsPoint(new Vector2(22, 0)));

            // A small square wholly inside the diamond: no edges cross.
            Assert.True(diamond.IsColliding(new RotatedRectangleBounds(new Rectangle(8, 8, 4, 4), 0.3f)));

            // A thin bar across a thin bar: no corner of either lies inside the other.
            var across = new RotatedRectangleBounds(new Rectangle(0, 8, 20, 4), 0);
            // A quarter turn about its centre (10, 10) makes the 20x4 bar a 4x20 bar, so the two
            // bars form a plus sign.
            var upright = new RotatedRectangleBounds(new Rectangle(0, 8, 20, 4), MathHelper.PiOver2);
            Assert.True(across.IsColliding(upright));

            // A line through the diamond with both ends outside it.
            var through = new LineBounds(new Line(new Vector2(-5, 10), new Vector2(30, 10)));
            // At y = -1 the diamond only spans x from about 6.9 to 13.1, and this line ends at x =
            // 5, so it misses.
            var past = new LineBounds(new Line(new Vector2(-5, -1), new Vector2(5, -1)));
            Assert.True(diamond.IsColliding(through));
            Assert.True(through.IsColliding(diamond));
            Assert.False(diamond.IsColliding(past));
        }

        [Fact]
        public void PointsAndNormalsOfEveryShape()
        {
            var line = new LineBounds(new Line(new Vector2(0, 0), new Vector2(10, 0)));
            Assert.True(line.ContainsPoint(new Vector2(4, 0)));
            // A line contains only points on the segment itself. (4, 1) is off the line and (12,
            // 0) is past its end.
            Assert.False(line.ContainsPoint(new Vector2(4, 1)));
            Assert.False(line.ContainsPoint(new Vector2(12, 0)));
            // The normal points toward the side of the line where the query point lies.
            Assert.Equal(new Vector2(0, 1), line.GetNormal(new Vector2(3, 5)));
            Assert.Equal(new Vector2(0, -1), line.GetNormal(new Vector2(3, -5)));

            var compound = new CompoundBounds(new Bounds[] { line, new CircleBounds(new Vector2(50, 50), 5) });
            Assert.True(compound.ContainsPoint(new Vector2(4, 0)));
            // (53, 50) is inside the circle part and gets that circle's outward normal. (30, 30)
            // lies in neither part and gets Vector2.Zero.
            Assert.Equal(new Vector2(1, 0), compound.GetNormal(new Vector2(53, 50)));
            Assert.Equal(Vector2.Zero, compound.GetNormal(new Vector2(30, 30)));

            var rect = new RectangleBounds(new Rectangle(0, 0, 20, 10));
            // (10, 1) is nearest the top edge, giving (0, -1). (19, 5) is nearest the right edge,
            // giving (1, 0).
            Assert.Equal(new Vector2(0, -1), rect.GetNormal(new Vector2(10, 1)));
            Assert.Equal(new Vector2(1, 0), rect.GetNormal(new Vector2(19, 5)));
            // A quarter turn about the centre (10, 5) gives a 10x20 box covering x 5 to 15 and y
            // -5 to 15. So (10, 12) is inside and (18, 5) is outside.
            var turned = new RotatedRectangleBounds(rect, MathHelper.PiOver2);
            Assert.True(turned.ContainsPoint(new Vector2(10, 12)));
            Assert.False(turned.ContainsPoint(new Vector2(18, 5)));
            // (10, 13) is nearest the turned box's bottom edge at y = 15. The normal is compared
            // to three decimals because the rotation leaves float error.
            Vector2 normal = turned.GetNormal(new Vector2(10, 13));
            Assert.Equal(0, normal.X, 3);
            Assert.Equal(1, normal.Y, 3);
            // A point exactly on the circle's edge does not count as inside.
            Assert.False(new CircleBounds(Vector2.Zero, 2).ContainsPoint(new Vector2(2, 0)));
        }

        [Fact]
        public void DebugDrawOutlinesEachShape()
        {
            // The colours show each kind's outline colour: rectangle red, circle green, line
            // magenta, and a rotated rectangle inside a compound red.
            Color[] pixels = game.Render(60, 60, () =>
            {
                SpriteDrawer.StaticDrawer.Begin();
                new RectangleBounds(new Rectangle(5, 5, 10, 10)).Draw(SpriteDrawer.StaticDrawer);
                new CircleBounds(new Vector2(40, 10), 4).Draw(SpriteDrawer.StaticDrawer);
                new LineBounds(new Line(new Vector2(5, 30), new Vector2(50, 30))).Draw(SpriteDrawer.StaticDrawer);
                new CompoundBounds(new[] { new RotatedRectangleBounds(new Rectangle(10, 40, 20, 10), 0) }).Draw(SpriteDrawer.StaticDrawer);
                SpriteDrawer.StaticDrawer.End();
            });
            Assert.Equal(Color.Red, pixels[6 * 60 + 10]);
            // Only outlines are drawn, so the interior points (10, 10) and (20, 45) stay
            // transparent.
            Assert.Equal(Color.Transparent, pixels[10 * 60 + 10]);
            Assert.Equal(Color.Green, pixels[10 * 60 + 40]);
            Assert.Equal(Color.Magenta, pixels[30 * 60 + 20]);
            Assert.Equal(Color.Red, pixels[40 * 60 + 20]);
            Assert.Equal(Color.Transparent, pixels[45 * 60 + 20]);
        }
    }
}
