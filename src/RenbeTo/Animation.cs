/*
 * Plays a sprite-sheet animation through the IImage drawing interface by keeping one update
 * counter. Update advances the counter and Reset zeroes it. Every Draw overload hands the counter
 * and its placement arguments to SpriteSheet.Draw, so the sheet decides which frame to show. Size
 * and texture both come from the sheet.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace RenbeTo
{
    public class Animation : IImage
    {
        public SpriteSheet SpriteSheet { get; private set; }

        /// <summary>
        /// Counts calls to Update, not frames, and one frame spans DrawsPerUpdate counts. Update
        /// never wraps it, so it keeps growing past the last frame until Reset is called.
        /// </summary>
        int updateCount = 0;

        /// <summary>
        /// With FrameCount 8 and DrawsPerUpdate 4, this turns true at count 32, which takes 32
        /// Update calls from frame 0 or 20 from frame 3.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                return updateCount >= (SpriteSheet.FrameCount * SpriteSheet.DrawsPerUpdate);
            }
        }

        public Animation(SpriteSheet spriteSheet, bool randomStart)
            : this(spriteSheet, randomStart ? LibraryMain.Random.Next(spriteSheet.FrameCount) : 0)
        {

        }

        public Animation(SpriteSheet spriteSheet, int startingFrame = 0)
        {
            SpriteSheet = spriteSheet;
            // Turns a frame index into a count, so frame 3 with DrawsPerUpdate 4 starts at 12.
            updateCount = startingFrame * spriteSheet.DrawsPerUpdate;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            SpriteSheet.Draw(spriteBatch, updateCount, position, 0f, 1f, Color.White, null);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, float scale, Color color)
        {
            SpriteSheet.Draw(spriteBatch, updateCount, position, orientation, scale, color, null);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, float scale, Color color, Vector2 origin)
        {
            SpriteSheet.Draw(spriteBatch, updateCount, position, orientation, scale, color, origin);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, Vector2 scale, Color color)
        {
            SpriteSheet.Draw(spriteBatch, updateCount, position, orientation, scale, color, null);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float orientation, Vector2 scale, Color color, Vector2 origin)
        {
            SpriteSheet.Draw(spriteBatch, updateCount, position, orientation, scale, color, origin);
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle dest, float orientation, Color color)
        {
            SpriteSheet.Draw(spriteBatch, updateCount, dest, orientation, color, null);
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle dest, float orientation, Color color, Vector2 origin)
        {
            SpriteSheet.Draw(spriteBatch, updateCount, dest, orientation, color, origin);
        }

        public void Update()
        {
            updateCount++;
        }

        public void Reset()
        {
            updateCount = 0;
        }

        public Rectangle GetBoundingRect(Vector2 position, float scale)
        {
            // Uses the sprite's centre as the default origin, so the rectangle is centred on
            // position.
            return GetBoundingRect(position, scale, Size / 2f);
        }

        public Rectangle GetBoundingRect(Vector2 position, float scale, Vector2 origin)
        {
            float newWidth = Size.X * scale;
            float newHeight = Size.Y * scale;

            // The origin is in unscaled sprite pixels, so it is scaled before being subtracted.
            // With Size 32x16, scale 2 and position (100,50), the default origin (16,8) gives
            // (68,34,64,32). The int casts truncate toward zero.
            return new Rectangle((int)(position.X - origin.X * scale), (int)(position.Y - origin.Y * scale), (int)newWidth, (int)newHeight);
        }

        public Vector2 Size
        {
            get
            {
                return SpriteSheet.SpriteSize;
            }
        }

        public Texture2D GetTexture()
        {
            return SpriteSheet.Texture;
        }
    }
}
