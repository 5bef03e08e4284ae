/*
 * Detects contacts between pairs of object groups and reports each contact once, when it begins.
 * Each pairing holds two functions that supply the current groups and an optional callback.
 * CheckForCollisions calls those functions, tests every object of one group against every object
 * of the other with IsColliding, and passes each hit to DoOnCollide. DoOnCollide records a new
 * pair in a shared dictionary, then calls the pairing's callback and the static OnCollide event.
 * After all pairings have run, pairs that no longer collide are dropped, so a later contact
 * between them is reported again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenbeTo
{
    /// <summary>
    /// Event data naming the two objects of one contact: Object1 comes from the pairing's first
    /// group and Object2 from its second.
    /// </summary>
    public class CollisionEventArgs : EventArgs
    {
        /// <summary> 碰撞事件的第一个对象. </summary>
        public ICollidableObject Object1 { get; set; }
        /// <summary> 碰撞事件的第二个对象. </summary>
        public ICollidableObject Object2 { get; set; }

        /// <summary> 碰撞事件参数的默认构造函数. </summary>
        public CollisionEventArgs() { }

        /// <summary> 创建一个新的碰撞对象并设置变量. </summary>
        /// <param name="obj1">第一个引用</param>
        /// <param name="obj2">第二个引用</param>
        public CollisionEventArgs(ICollidableObject obj1, ICollidableObject obj2)
        {
            Object1 = obj1;
            Object2 = obj2;
        }
    }

    /// <summary> 包含处理碰撞的逻辑和类. </summary>
    public static class Collisions
    {
        /// <summary> 每发现一次新的碰撞，在配对的回调之后触发. </summary>
        public static event EventHandler<CollisionEventArgs> OnCollide;
        /// <summary> 已发现的碰撞的集合. </summary>
        private static Dictionary<Collision, bool> collisions = new Dictionary<Collision, bool>();
        /// <summary> 要检查的对象对的表。 </summary>
        private static List<CollisionPairing> collisionPairings = new List<CollisionPairing>();

        /// <summary>
        /// Returns the live list, not a copy, so adding or removing a pairing while a caller
        /// enumerates it makes that enumeration throw.
        /// </summary>
        public static IEnumerable<CollisionPairing> CollisionPairings { get { return collisionPairings; } }

        /// <summary> 确定是否有已发现的碰撞. </summary>
        /// <param name="obj1">第一个对象</param>
        /// <param name="obj2">第二个对象</param>
        /// <returns>碰撞是否存在</returns>
        private static bool CollisionExists(ICollidableObject obj1, ICollidableObject obj2)
        {
            return collisions.ContainsKey(new Collision(obj1, obj2));
        }

        /// <summary> 添加碰撞到字典. </summary>
        /// <param name="obj1">第一个碰撞</param>
        /// <param name="obj2">第二个碰撞</param>
        private static void AddCollision(ICollidableObject obj1, ICollidableObject obj2)
        {
            // The value is always true, because only the presence of the key matters; assigning
            // through the indexer overwrites a duplicate instead of throwing.
            collisions[new Collision(obj1, obj2)] = true;
        }

        /// <summary> 如果没有以前的冲突，这是方便的逻辑传递碰撞报告给事件. </summary>
        /// <param name="obj1">碰撞的第一个对象</param>
        /// <param name="obj2">碰撞的第二个对象</param>
        private static void DoOnCollide(ICollidableObject obj1, ICollidableObject obj2, Action<CollisionEventArgs> onCollide)
        {
            // A pair already in the dictionary stays silent, so a contact that lasts many checks
            // fires once; it fires again only after RemoveOldCollisions has dropped the pair.
            if (!CollisionExists(obj1, obj2))
            {
                AddCollision(obj1, obj2);
                if (onCollide != null)
                    onCollide(new CollisionEventArgs(obj1, obj2));
                // The global event runs after the pairing's own callback, with a null sender and a
                // separate args object.
                if (OnCollide != null)
                    OnCollide(null, new CollisionEventArgs(obj1, obj2));
            }
        }
        /// <summary> 设置两组进行碰撞检查. </summary>
        /// <param name="group1">第一个组</param>
        /// <param name="group2">第二个组</param>
        public static void AddCollisionPairing(Func<IEnumerable<ICollidableObject>> group1, Func<IEnumerable<ICollidableObject>> group2, Action<CollisionEventArgs> onCollide)
        {
            collisionPairings.Add(new CollisionPairing(group1, group2, onCollide));
        }

        /// <summary> 添加配对。 </summary>
        /// <param name="pairing">配对对象</param>
        public static void AddCollisionPairing(CollisionPairing pairing)
        {
            collisionPairings.Add(pairing);
        }

        /// <summary> 删除配对. </summary>
        /// <param name="pairing">配对对象</param>
        public static void RemoveCollisionPairing(CollisionPairing pairing)
        {
            collisionPairings.Remove(pairing);
        }

        /// <summary> 检查所有配对是否发生碰撞. </summary>
        public static void CheckForCollisions()
        {
            foreach (CollisionPairing pairing in collisionPairings)
                CheckForCollisions(pairing.Group1(), pairing.Group2(), pairing.OnCollide);
            RemoveOldCollisions();
        }

        /// <summary> 检查是否发生碰撞，如果他们是处理它们. </summary>
        /// <param name="group1">第一个组的碰撞检查</param>
        /// <param name="group2">第二组的碰撞检查</param>
        private static void CheckForCollisions(IEnumerable<ICollidableObject> group1, IEnumerable<ICollidableObject> group2, Action<CollisionEventArgs> onCollide)
        {
            // Tests every ordered pair across the groups, so groups of 10 and 20 objects mean 200
            // IsColliding calls; group2 is enumerated once for each item of group1.
            foreach (ICollidableObject item1 in group1)
                foreach (ICollidableObject item2 in group2)
            {
                if (item1.IsColliding(item2))
                    DoOnCollide(item1, item2, onCollide);
            }
        }

        /// <summary> 删除已不再发生碰撞不再检查任何碰撞. </summary>
        private static void RemoveOldCollisions()
        {
            // Rebuilds the dictionary, keeping only pairs whose first object still reports a
            // collision with the second, so separated pairs can be reported again.
            collisions = collisions.Where(x => x.Key.Object1.IsColliding(x.Key.Object2)).ToDictionary(x => x.Key, x => true);
        }
    }
}
