/*
 * Animates a Vector2 along a tweener chain, interpolating both components through Vector2.Lerp,
 * and reads a saved chain back in the order Serialize writes it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RenbeTo;

namespace XNATweener
{
    public class Vector2TweenerChain : TweenerChain<Vector2>
    {
        public Vector2TweenerChain() { }

        public Vector2TweenerChain(Vector2 start) : base(start) { }

        public Vector2TweenerChain(Vector2 start, IEnumerable<TweenerNode<Vector2>> nodes) : base(start, nodes, false) { }


        protected override Vector2 Lerp(Vector2 start, Vector2 end, float amount)
        {
            // Both components are blended with the same amount, so the point moves along the
            // straight line from start to end.
            return Vector2.Lerp(start, end, amount);
        }

        public override void Deserialize(Serializer serializer)
        {
            BasicDeserialize(serializer);

            chainStart = Position = serializer.Deserialize<Vector2>();
            int count = serializer.Deserialize<int>();

            for (int i = 0; i < count; i++)
            {
                TweenerNode<Vector2> node = new TweenerNode<Vector2>()
                    {
                        To = serializer.Deserialize<Vector2>(),
                        Duration = serializer.Deserialize<float>(),
                        TweeningFunction = TweeningFunctions[serializer.Deserialize<int>()]
                    };

                nodes.Add(node);
            }

            // Without this call, Position would stay at the chain start until the next Update,
            // even when the saved time lies inside a later node.
            Update(0.0f);
        }
    }
}
