using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    /// <summary>
    /// A drawable image contract. The Draw overloads take either a position with uniform or
    /// per-axis scale, or a destination rectangle, each optionally with an origin to rotate about.
    /// GetBoundingRect reports the rectangle a matching draw covers.
    /// </summary>
    public interface IImage
    {
        /// <summary>
        /// The size of the image.
        /// </summary>
        Vector2 Size { get; }

        /// <summary>
        /// Updates the image.
        /// </summary>
        void Update();

        /// <summary>
        /// Draws the image at the given position.
        /// </summary>
        void Draw(SpriteBatch spriteBatch, Vector2 position);

        /// <summary>
        /// Draws the image with the given parameters.
        /// </summary>
        void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, float scale, Color color);

        /// <summary>
        /// Draws the image with the given parameters.
        /// </summary>
        void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, float scale, Color color, Vector2 origin);

        /// <summary>
        /// Draws the image with the given parameters.
        /// </summary>
        void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, Vector2 scale, Color color);

        /// <summary>
        /// Draws the image with the given parameters.
        /// </summary>
        void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, Vector2 scale, Color color, Vector2 origin);

        /// <summary>
        /// Draws the image within the given size.
        /// </summary>
        void Draw(SpriteBatch spriteBatch, Rectangle dest, float orientation, Color color);

        /// <summary>
        /// Draws the image within the given size, rotating the image about a point..
        /// </summary>
        void Draw(SpriteBatch spriteBatch, Rectangle dest, float orientation, Color color, Vector2 origin);

        /// <summary>
        /// Gets the rectangle that this instance of the image will be drawn in.
        /// </summary>
        /// <param name="position">The position to draw the image at.</param>
        /// <param name="scale">The scale to draw the image at.</param>
        Rectangle GetBoundingRect(Vector2 position, float scale);

        /// <summary>
        /// Gets the rectangle that this instance of the image will be drawn in, using the given origin.
        /// </summary>
        Rectangle GetBoundingRect(Vector2 position, float scale, Vector2 origin);

        /// <summary>
        /// Fetches the texture for this image.
        /// </summary>
        Texture2D GetTexture();
    }
}
