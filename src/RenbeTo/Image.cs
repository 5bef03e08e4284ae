/*
 * Wraps one texture as a still IImage and draws it through SpriteBatch with the same overloads
 * Animation offers. Position-based draws default to placing and rotating the texture about its
 * centre. Rectangle-based draws default to its top-left corner. Bounding rectangles use the same
 * centred default, and the texture can be read back or converted implicitly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    public class Image : IImage
    {
        public Texture2D Texture { get; private set; }

        public Vector2 Size
        {
            get { return new Vector2(Texture.Width, Texture.Height); }
        }

        public Image(Texture2D texture)
        {
            Texture = texture;
        }

        /// <summary>
        /// Does nothing, since a still image has no frames; images and animations can still be
        /// updated the same way.
        /// </summary>
        public void Update()
        {

        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            Draw(spriteBatch, position, 0f, 1f, Color.White);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, float scale, Color color)
        {
            // The Size / 2 origin puts the texture's centre at position and makes it rotate about
            // that centre.
            spriteBatch.Draw(Texture, position, null, color, orientation, Size / 2f, scale, SpriteEffects.None, 0f);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, float scale, Color color, Vector2 origin)
        {
            spriteBatch.Draw(Texture, position, null, color, orientation, origin, scale, SpriteEffects.None, 0f);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, Vector2 scale, Color color)
        {
            spriteBatch.Draw(Texture, position, null, color, orientation, Size / 2f, scale, SpriteEffects.None, 0f);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, Vector2 scale, Color color, Vector2 origin)
        {
            spriteBatch.Draw(Texture, position, null, color, orientation, origin, scale, SpriteEffects.None, 0f);
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle dest, float orientation, Color color)
        {
            // Unlike the position overloads, the origin here is Vector2.Zero, so the texture's
            // top-left corner sits at dest's top-left before rotation.
            spriteBatch.Draw(Texture, dest, null, color, orientation, Vector2.Zero, SpriteEffects.None, 0f);
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle dest, float orientation, Color color, Vector2 origin)
        {
            spriteBatch.Draw(Texture, dest, null, color, orientation, origin, SpriteEffects.None, 0f);
        }

        public Rectangle GetBoundingRect(Vector2 position, float scale)
        {
            return GetBoundingRect(position, scale, Size / 2f);
        }

        public Rectangle GetBoundingRect(Vector2 position, float scale, Vector2 origin)
        {
            // Uses the texture's pixel size. A 20x10 texture with scale 0.5, origin (10,5) and
            // position (40,40) gives (35,37,10,5), since 37.5 truncates to 37.
            float newWidth = Texture.Width * scale;
            float newHeight = Texture.Height * scale;

            return new Rectangle((int)(position.X - origin.X * scale), (int)(position.Y - origin.Y * scale), (int)newWidth, (int)newHeight);
        }

        /// <summary>
        /// Lets an Image be passed wherever a Texture2D is expected.
        /// </summary>
        public static implicit operator Texture2D(Image image)
        {
            return image.Texture;
        }

        public Texture2D GetTexture()
        {
            return Texture;
        }
    }
}
