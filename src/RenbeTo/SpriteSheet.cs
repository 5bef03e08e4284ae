using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    /// <summary>
    /// One texture cut into equal cells of SpriteSize. Frames run left to right, then top to
    /// bottom; each lasts DrawsPerUpdate updates, and the frames loop.
    /// </summary>
    public class SpriteSheet
    {
        public Texture2D Texture { get; private set; }
        public Vector2 SpriteSize { get; private set; }
        public int DrawsPerUpdate { get; private set; }

        /// <summary>
        /// Only whole cells count; a partial cell at the right or bottom edge is not a frame.
        /// </summary>
        public int FrameCount
        {
            get { return Columns * (Texture.Height / (int)SpriteSize.Y); }
        }

        public SpriteSheet(Texture2D texture, Vector2 spriteSize, int drawsPerUpdate)
        {
            Texture = texture;
            SpriteSize = spriteSize;
            DrawsPerUpdate = drawsPerUpdate;
        }

        /// <summary>
        /// A null origin puts the frame's centre at position, as Image does.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int updateCount, Vector2 position, float orientation, float scale, Color color, Vector2? origin)
        {
            spriteBatch.Draw(Texture, position, GetFrame(updateCount), color, orientation, origin ?? SpriteSize / 2f, scale, SpriteEffects.None, 0f);
        }

        public void Draw(SpriteBatch spriteBatch, int updateCount, Vector2 position, float orientation, Vector2 scale, Color color, Vector2? origin)
        {
            spriteBatch.Draw(Texture, position, GetFrame(updateCount), color, orientation, origin ?? SpriteSize / 2f, scale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Stretches the frame into dest; a null origin pivots on dest's top-left corner, as Image
        /// does.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int updateCount, Rectangle dest, float orientation, Color color, Vector2? origin)
        {
            spriteBatch.Draw(Texture, dest, GetFrame(updateCount), color, orientation, origin ?? Vector2.Zero, SpriteEffects.None, 0f);
        }

        private int Columns { get { return Texture.Width / (int)SpriteSize.X; } }

        private Rectangle GetFrame(int updateCount)
        {
            int frame = (updateCount / DrawsPerUpdate) % FrameCount;
            return new Rectangle((frame % Columns) * (int)SpriteSize.X, (frame / Columns) * (int)SpriteSize.Y, (int)SpriteSize.X, (int)SpriteSize.Y);
        }
    }
}
