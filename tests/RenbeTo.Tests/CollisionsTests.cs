/*
 * Checks the static Collisions registry. A CollisionPairing supplies two groups of objects through
 * delegates along with its own callback, and CheckForCollisions tests each object in one group
 * against each in the other. A contact is reported first to the pairing's callback and then to the
 * global OnCollide event, once when the objects meet and again only after they have parted.
 * Because the registry is static, the test removes its handler and pairing in finally so that the
 * registry ends empty.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace RenbeTo.Tests
{
    /// <summary>
    /// Thing is the smallest ICollidableObject: it settles collisions by comparing its Bounds with
    /// the other object's.
    /// </summary>
    public class Thing : ICollidableObject
    {
        public Bounds Bounds { get; set; }

        public bool IsColliding(ICollidableObject other)
        {
            return Bounds.IsColliding(other.Bounds);
        }
    }

    [Collection("Game")]
    public class CollisionsTests
    {
        [Fact]
        public void ContactsAreReportedOnceUntilTheObjectsPartAndMeetAgain()
        {
            var ball = new Thing { Bounds = new CircleBounds(Vector2.Zero, 5) };
            // The wall spans x from 3 to 7, and the ball of radius 5 at the origin reaches x = 5,
            // so they overlap from the start.
            var wall = new Thing { Bounds = new RectangleBounds(new Rectangle(3, -10, 4, 20)) };
            // far never touches the ball, so only the ball-and-wall pair is ever reported.
            var far = new Thing { Bounds = new CircleBounds(new Vector2(100, 0), 5) };
            var heard = new List<string>();
            EventHandler<CollisionEventArgs> onCollide = (sender, e) => heard.Add("event " + (e.Object1 == ball) + " " + (e.Object2 == wall));
            // The delegates are called on every check, so replacing ball.Bounds takes effect
            // without registering again.
            var pairing = new CollisionPairing(() => new[] { ball }, () => new[] { wall, far },
                                               e => heard.Add("pairing " + (e.Object1 == ball) + " " + (e.Object2 == wall)));
            Collisions.AddCollisionPairing(pairing);
            Collisions.OnCollide += onCollide;
            try
            {
                Collisions.CheckForCollisions();
                Assert.Equal(new[] { "pairing True True", "event True True" }, heard);
                Collisions.CheckForCollisions();
                // A second check while the two still touch adds nothing.
                Assert.Equal(2, heard.Count);

                // At (-20, 0) the ball reaches only x = -15, clear of the wall. Parting reports
                // nothing but allows the next contact to be reported again.
                ball.Bounds = new CircleBounds(new Vector2(-20, 0), 5);
                Collisions.CheckForCollisions();
                Assert.Equal(2, heard.Count);
                ball.Bounds = new CircleBounds(Vector2.Zero, 5);
                Collisions.CheckForCollisions();
                Assert.Equal(4, heard.Count);
            }
            finally
            {
                Collisions.OnCollide -= onCollide;
                Collisions.RemoveCollisionPairing(pairing);
            }
            Assert.Empty(Collisions.CollisionPairings);
        }
    }
}
