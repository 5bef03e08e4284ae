namespace RenbeTo
{
    /// <summary>
    /// An object that has bounds and can collide with other objects.
    /// </summary>
    public interface ICollidableObject
    {
        /// <summary>
        /// The bounds of the object.
        /// </summary>
        Bounds Bounds { get; }

        /// <summary>
        /// Determines if the object is colliding with another object.
        /// </summary>
        bool IsColliding(ICollidableObject other);
    }
}
