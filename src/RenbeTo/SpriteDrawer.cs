/*
 * Wraps a SpriteBatch with a camera transform, blend state and sort mode. Initialize stores the
 * graphics device and the array of drawers that BeginAll and EndAll open and close in order. The
 * batch itself is built on first access, and the implicit conversion lets a drawer stand in
 * wherever a SpriteBatch is expected.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RenbeTo
{
    public class SpriteDrawer
    {
        public static void Initialize(GraphicsDevice graphics, SpriteDrawer[] drawers)
        {
            graphicsDevice = graphics;
            SpriteDrawer.drawers = drawers;
        }
        public static void BeginAll()
        {
            foreach(SpriteDrawer drawer in drawers)
                drawer.Begin();
        }
        public static void EndAll()
        {
            foreach(SpriteDrawer drawer in drawers)
                drawer.End();
        }
        public SpriteBatch SpriteBatch
        {
            get
            {
                // Deferred because drawers such as StaticDrawer are built by static initializers,
                // before Initialize has stored a device.
                if(spriteBatch == null)
                    spriteBatch = new SpriteBatch(graphicsDevice);
                return spriteBatch;
            }
        }

        public static SpriteDrawer StaticDrawer = new SpriteDrawer(RenbeTo.Camera.Identity);

        #region Static
        private static SpriteDrawer[] drawers;
        private static GraphicsDevice graphicsDevice;
        #endregion

        #region Instance
        /// <summary>
        /// Defaults to alpha blending and deferred sorting.
        /// </summary>
        public SpriteDrawer(IDrawerTransform camera) : this(camera, BlendState.AlphaBlend) { }
        public SpriteDrawer(IDrawerTransform camera, BlendState blendState) : this(camera, blendState, SpriteSortMode.Deferred) { }
        public SpriteDrawer(IDrawerTransform camera, BlendState blendState, SpriteSortMode sortMode)
        {
            Camera = camera; Blending = blendState; SortMode = sortMode;
        }
        public void Begin()
        {
            // The camera transform is read at each Begin, so changes take effect at the next one;
            // the null arguments keep the SpriteBatch defaults.
            SpriteBatch.Begin(SortMode, Blending, null, null, null, null, Camera.Transform);
        }
        public void End()
        {
            SpriteBatch.End();
        }
        public static implicit operator SpriteBatch(SpriteDrawer drawer)
        {
            return drawer.SpriteBatch;
        }

        public IDrawerTransform Camera;
        public BlendState Blending;
        public SpriteSortMode SortMode;
        private SpriteBatch spriteBatch;
        #endregion
    }
}
