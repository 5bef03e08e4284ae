using Microsoft.Xna.Framework;

namespace RenbeTo
{
    /// <summary>
    /// A fixed drawing transform for a SpriteDrawer; InvTransform maps screen points back.
    /// </summary>
    public class Camera : IDrawerTransform
    {
        /// <summary>
        /// Draws in screen coordinates, unchanged.
        /// </summary>
        public static readonly Camera Identity = new Camera(Matrix.Identity);

        public Matrix Transform { get; private set; }
        public Matrix InvTransform { get; private set; }

        public Camera(Matrix transform)
        {
            Transform = transform;
            InvTransform = Matrix.Invert(transform);
        }
    }
}
