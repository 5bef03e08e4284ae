using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace RenbeTo
{
    /// <summary>
    /// Represents a collision.
    /// </summary>
    struct Collision
    {
        /* Fields */

        /// <summary>
        /// The first object in the collision.
        /// </summary>
        public ICollidableObject Object1;

        /// <summary>
        /// The second object in the collision.
        /// </summary>
        public ICollidableObject Object2;

        /* Constructors */

        /// <summary>
        /// Creates a Collision with two objects.
        /// </summary>
        public Collision(ICollidableObject obj1, ICollidableObject obj2)
        {
            // Either object may be null. Hashing counts a null member as 0.
            Object1 = obj1;
            Object2 = obj2;
        }

        /* Methods */

        /// <summary>
        /// Generates the hash code for the Collision.
        /// </summary>
        public override int GetHashCode()
        {
            // This function is constructed such that
            // hash(a, b) == hash(b, a)
            Func<ICollidableObject, ICollidableObject, int> GenHash =
                (obj1, obj2) =>
                    new[] { obj1, obj2 }.Aggregate(
                        // Random prime (big enough to be unique)
                        40627, 
                        (hash, obj) =>
                            // Random large prime (big enough to be unique)
                            hash * 2718533 + (obj == null ? 0 : obj.GetHashCode()));

            // Adding both orderings makes the hash symmetric. Equals ignores member order, so
            // swapped pairs must hash alike. The arithmetic wraps on overflow in the default
            // unchecked context.
            return GenHash(Object1, Object2) +
                   GenHash(Object2, Object1);
        }

        /// <summary>
        /// Determines if a Collision is the same as an object.
        /// </summary>
        /// <param name="obj">The object to compare to the Collision.</param>
        /// <returns>
        /// True if obj is a collision and if the two Collisions have the same elements.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only a boxed Collision can match. Null or any other type returns false.
            return obj is Collision && Equals((Collision)obj);
        }

        /// <summary>
        /// Determines if a Collision is the same as the other.
        /// </summary>
        /// <param name="other">The other Collision.</param>
        /// <returns>
        /// Returns true if the Collisions have the same elements.
        /// </returns>
        public bool Equals(Collision other)
        {
            // Members are compared by reference, so distinct objects count as different even if
            // they override Equals. Two null members match each other.
            return 
                // Two pairs are considered equal if both members match, in either order
                (ReferenceEquals(Object1, other.Object1) && ReferenceEquals(Object2, other.Object2)) ||
                (ReferenceEquals(Object2, other.Object1) && ReferenceEquals(Object1, other.Object2));
        }

        /// <summary>
        /// Gets weither two Collisions are the same.
        /// </summary>
        public static bool operator ==(Collision a, Collision b)
        {
            // Order is ignored, so new Collision(a, b) == new Collision(b, a) is true.
            return a.Equals(b);
        }

        /// <summary>
        /// Gets weither two Collisions are different.
        /// </summary>
        public static bool operator !=(Collision a, Collision b)
        {
            return !a.Equals(b);
        }
    }
}
