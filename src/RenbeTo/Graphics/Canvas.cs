using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo.Graphics
{
    public class Canvas
    {
        private SpriteBatch spriteBatch;
        public DynamicTexture Texture { get; private set; }
        public int Width { get { return Texture.Width; } }
        public int Height { get { return Texture.Height; } }
        public Vector2 Size { get { return Texture.Size; } }

        /// <summary>
        /// Create a new Canvas object.
        /// </summary>
        /// <param name="device">The GraphicsDevice that draws this canvas</param>
        /// <param name="width">The width, in pixels, of the canvas</param>
        /// <param name="height">The height, in pixels, of the canvas</param>
        public Canvas(GraphicsDevice device, int width, int height)
        {
            Texture = new DynamicTexture(device, width, height);
            spriteBatch = new SpriteBatch(device);
        }

        /// <summary>
        /// Clear the canvas to the desired color.
        /// </summary>
        /// <param name="color">What to fill the canvas with</param>
        public void Clear(Color color)
        {
            Texture.Clear(color);
        }

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="start">The point at which the line begins</param>
        /// <param name="end">The point where the line ends</param>
        /// <param name="color">The color the line is</param>
        /// <param name="thickness">How wide the line is</param>
        public void DrawLine(Vector2 start, Vector2 end, Color color, float thickness = 4)
        {
            float distance = Vector2.Distance(start, end);
            // Steps about one pixel at a time. The end point itself is never stamped. With zero
            // distance the step is infinite, so only start is drawn once.
            for (float t = 0; t < 1; t += 1 / distance)
            {
                Vector2 position = Vector2.Lerp(start, end, t);
                DrawPoint(position, color, thickness);
            }
        }

        /// <summary>
        /// Draw a point of the specified size and color to the canvas.
        /// </summary>
        /// <param name="center">The center of the point</param>
        /// <param name="color">What color to make the point</param>
        /// <param name="thickness">The diameter of the point</param>
        public void DrawPoint(Vector2 center, Color color, float thickness = 4)
        {
            float radius = thickness / 2;

            // The box reaches one pixel past the radius to hold the antialiased fringe. Clamping
            // keeps indices inside the texture, and points far off the canvas draw nothing.
            int minY = (int)MathHelper.Clamp(center.Y - radius - 1, 0, Texture.Height - 1);
            int maxY = (int)MathHelper.Clamp(center.Y + radius + 1, 0, Texture.Height - 1);
            int minX = (int)MathHelper.Clamp(center.X - radius - 1, 0, Texture.Width - 1);
            int maxX = (int)MathHelper.Clamp(center.X + radius + 1, 0, Texture.Width - 1);

            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    float dist = Vector2.DistanceSquared(new Vector2(x, y), center);
                    float innerRadius = Math.Max(0, radius - 0.5f);
                    innerRadius *= innerRadius;
                    // Pixels within radius - 0.5 take the full colour. Alpha is replaced too.
                    if (dist <= innerRadius)
                    {
                        Texture[x, y] = color;
                        continue;
                    }

                    float outerRadius = radius + 0.5f;
                    outerRadius *= outerRadius;
                    if (dist <= outerRadius)
                    {
                        Color behind = Texture[x, y];

                        float realDist = (float)Math.Sqrt(dist);
                        float minMargin = Math.Max(0, radius - .5f);
                        float maxMargin = radius + .5f;

                        // Linear fade across the fringe. Example: thickness 4 gives radius 2 and
                        // fringe 1.5 to 2.5, so a pixel at 2 gets interp 0.5.
                        float interp = 1 - (realDist - minMargin) / (maxMargin - minMargin);
                        // Blends all four channels, alpha included, with the existing pixel.
                        Texture[x, y] = new Color((color * interp).ToVector4() + (behind * (1 - interp)).ToVector4());
                    }
                }
            }
        }

        /// <summary>
        /// Draw a rectangular outline to the canvas.
        /// </summary>
        /// <param name="rect">The size of the outline</param>
        /// <param name="color">What color to make the line</param>
        /// <param name="thickness">The width of the line</param>
        public void DrawRectangle(Rectangle rect, Color color, float thickness = 4)
        {
            Vector2 topLeft = new Vector2(rect.Left, rect.Top);
            // Rectangle.Right and Bottom are X + Width and Y + Height, one past the last pixel
            // inside.
            Vector2 topRight = new Vector2(rect.Right, rect.Top);
            Vector2 bottomLeft = new Vector2(rect.Left, rect.Bottom);
            Vector2 bottomRight = new Vector2(rect.Right, rect.Bottom);

            // Each side skips its own end point, but the next side starts there, so every corner
            // is still drawn.
            DrawLine(topLeft, topRight, color, thickness);
            DrawLine(topRight, bottomRight, color, thickness);
            DrawLine(bottomRight, bottomLeft, color, thickness);
            DrawLine(bottomLeft, topLeft, color, thickness);
        }

        public void Draw()
        {
            Draw(Vector2.Zero, 0, Vector2.Zero, Vector2.One, Color.White);
        }

        public void Draw(Vector2 position)
        {
            Draw(position, 0, Vector2.Zero, Vector2.One, Color.White);
        }
        
        public void Draw(Vector2 position, float rotation, Vector2 origin, float scale)
        {
            Draw(position, rotation, origin, new Vector2(scale), Color.White);
        }

        public void Draw(Vector2 position, float rotation, Vector2 origin, float scale, Color tint)
        {
            Draw(position, rotation, origin, new Vector2(scale), tint);
        }

        public void Draw(Vector2 position, float rotation, Vector2 origin, Vector2 scale, Color tint)
        {
            // Pixel edits are applied before every draw so they show up.
            Texture.ApplyChanges();
            // Each call runs its own Begin/End with default states, so it draws at once.
            spriteBatch.Begin();
            spriteBatch.Draw(Texture, position, null, tint, rotation, origin, scale, SpriteEffects.None, 0);
            spriteBatch.End();
        }

        /// <summary>
        /// Returns the texture without calling ApplyChanges, unlike Draw.
        /// </summary>
        public static implicit operator Texture2D(Canvas canvas)
        {
            return canvas.Texture.Texture;
        }

    }
}
