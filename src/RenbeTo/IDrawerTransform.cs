using Microsoft.Xna.Framework;

namespace RenbeTo
{
    /// <summary>
    /// Provides a drawing transform and its inverse.
    /// </summary>
    public interface IDrawerTransform
    {
        /// <summary>
        /// The transform applied when drawing.
        /// </summary>
        Matrix Transform { get; }

        /// <summary>
        /// The inverse of the drawing transform.
        /// </summary>
        Matrix InvTransform { get; }
    }
}
