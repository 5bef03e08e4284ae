/*
 * Treats a RectangleBounds as turned by Orientation radians about its center. Circle, line and
 * point tests move the other shape back by -Orientation into the rectangle's unrotated frame and
 * reuse the axis-aligned code, while rectangle tests compare the rotated corners and edges of both
 * shapes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
     /// <summary>
     /// Represents the bounds of a rectangle.
     /// </summary>
     public class RotatedRectangleBounds : Bounds
     {
         public readonly RectangleBounds RectBounds;
         public readonly float Orientation;

         public RotatedRectangleBounds(Rectangle rect, float orientation) : this(new RectangleBounds(rect), orientation) { }
         public RotatedRectangleBounds(RectangleBounds rectBounds, float orientation)
         {
             RectBounds = rectBounds;
             Orientation = orientation;
         }

         public override bool IsColliding(CircleBounds other)
         {
             // A circle is unchanged by rotation, so only its center needs moving.
             var unrotatedBounds = new CircleBounds(Unrotate(other.Position), other.Radius);
             return unrotatedBounds.IsColliding(RectBounds);
         }

         public override bool IsColliding(RectangleBounds other)
         {
             // An axis-aligned rectangle is handled as a rotated one with orientation 0.
             return IsColliding(new RotatedRectangleBounds(other, 0));
         }

         /// <summary>
         /// Two rectangles collide when a corner of one lies inside the other or an edge of one
         /// crosses an edge of the other.
         /// </summary>
         public override bool IsColliding(RotatedRectangleBounds other)
         {
             Vector2[] corners = Corners(), otherCorners = other.Corners();
             for (int i = 0; i < 4; i++)
             {
                 // The containment checks catch one rectangle lying wholly inside the other, where
                 // no edges cross.
                 if (other.ContainsPoint(corners[i]) || ContainsPoint(otherCorners[i]))
                     return true;
                 // (j + 1) % 4 wraps the last corner back to the first, closing each outline into
                 // four edges.
                 for (int j = 0; j < 4; j++)
                     if (MathUtil.FindIntersection(new Line(corners[i], corners[(i + 1) % 4]),
                                                   new Line(otherCorners[j], otherCorners[(j + 1) % 4])) != null)
                         return true;
             }
             return false;
         }

         public override bool IsColliding(LineBounds other)
         {
             // The line is rotated back by -Orientation, as the circle is, and tested against the
             // axis-aligned rectangle.
             var unrotatedLine = new LineBounds(new Line(Unrotate(other.Line.Start), Unrotate(other.Line.End)));
             return RectBounds.IsColliding(unrotatedLine);
         }

         public override bool IsColliding(CompoundBounds other)
         {
             return other.IsColliding(this);
         }

         public override bool ContainsPoint(Vector2 point)
         {
             var position = Unrotate(point);
             return RectBounds.Rect.Contains(position.ToPoint());
         }

         public override void Draw(SpriteBatch spriteBatch)
        {
            // Draws the four rotated edges, each 3 pixels wide.
            spriteBatch.DrawLine(Rotate(Rect.TopLeft()), Rotate(Rect.TopRight()), Color.Red, 3);
            spriteBatch.DrawLine(Rotate(Rect.TopRight()), Rotate(Rect.BottomRight()), Color.Red, 3);
            spriteBatch.DrawLine(Rotate(Rect.BottomRight()), Rotate(Rect.BottomLeft()), Color.Red, 3);
            spriteBatch.DrawLine(Rotate(Rect.BottomLeft()), Rotate(Rect.TopLeft()), Color.Red, 3);
        }

         public override Vector2 GetNormal(Vector2 position)
         {
             // The normal is found in the unrotated frame and then turned forward by Orientation
             // with a pure rotation, since a direction needs no translation.
             return Vector2.Transform(RectBounds.GetNormal(Unrotate(position)), Matrix.CreateRotationZ(Orientation));
         }

         /// <summary>
         /// The corners in drawing order: top left, top right, bottom right, bottom left.
         /// </summary>
         private Vector2[] Corners()
         {
             return new[] { Rotate(Rect.TopLeft()), Rotate(Rect.TopRight()), Rotate(Rect.BottomRight()), Rotate(Rect.BottomLeft()) };
         }

         private Vector2 Rotate(Vector2 position)
         {
             return Vector2.Transform(position, RotationMatrix(RectBounds.Rect.Center.ToVector2()));
         }

         private Vector2 Unrotate(Vector2 position)
         {
             return Vector2.Transform(position, RotationMatrix(RectBounds.Rect.Center.ToVector2(), true));
         }

         private Matrix RotationMatrix(Vector2 position, bool isUnrotation = false)
         {
             float orientation = Orientation*(isUnrotation ? -1 : 1);
             // XNA multiplies row vectors on the left, so these apply left to right: move the
             // center to the origin, rotate, move back. With center (5,5) and orientation pi/2,
             // (10,5) goes to (5,0), then (0,5), then (5,10).
             return Matrix.CreateTranslation(new Vector3(-position, 0))*
                    Matrix.CreateRotationZ(orientation)*
                    Matrix.CreateTranslation(new Vector3(position, 0));
         }

         /// <summary>
         /// Shorthand for the wrapped rectangle, used by Draw and Corners.
         /// </summary>
         private Rectangle Rect { get { return RectBounds.Rect; } }
     }
}
