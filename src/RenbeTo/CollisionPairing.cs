using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace RenbeTo
{
    /// <summary>
    /// Two groups to be tested against each other, plus the handler for each hit. The groups are
    /// functions, so the members are whatever each call returns.
    /// </summary>
    public struct CollisionPairing
    {
        /// <summary>
        /// The first group of collideable objects.
        /// </summary>
        public Func<IEnumerable<ICollidableObject>> Group1 { get; set; }

        /// <summary>
        /// The second group of collideable objects.
        /// </summary>
        public Func<IEnumerable<ICollidableObject>> Group2 { get; set; }

        /// <summary>
        /// The function to call when a collision occurrs.
        /// </summary>
        public Action<CollisionEventArgs> OnCollide;

        /// <summary>
        /// The call to this() is needed so the struct is fully assigned before its auto-properties
        /// are set.
        /// </summary>
        public CollisionPairing(Func<IEnumerable<ICollidableObject>> group1,
            Func<IEnumerable<ICollidableObject>> group2, Action<CollisionEventArgs> onCollide)
            : this()
        {
            Group1 = group1;
            Group2 = group2;
            OnCollide = onCollide;
        }
    }
}
