/*
 * Animates a Color along a tweener chain, blending with XNA's Color.Lerp, and restores a chain
 * from the byte layout that Serialize writes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RenbeTo;


namespace XNATweener
{
    public class ColorTweenerChain : TweenerChain<Color>
    {
        public ColorTweenerChain() { }

        public ColorTweenerChain(Color start) : base(start) { }

        public ColorTweenerChain(Color start, IEnumerable<TweenerNode<Color>> nodes) : base(start, nodes, false) { }

        protected override Color Lerp(Color start, Color end, float amount)
        {
            return Color.Lerp(start, end, amount);
        }

        public override void Deserialize(Serializer serializer)
        {
            BasicDeserialize(serializer);

            // After the three progress values come the chain start, the node count, and then each
            // node's target, duration and easing index.
            chainStart = Position = serializer.Deserialize<Color>();
            int count = serializer.Deserialize<int>();

            for (int i = 0; i < count; i++)
            {
                TweenerNode<Color> node = new TweenerNode<Color>()
                    {
                        To = serializer.Deserialize<Color>(),
                        Duration = serializer.Deserialize<float>(),
                        TweeningFunction = TweeningFunctions[serializer.Deserialize<int>()]
                    };

                nodes.Add(node);
            }

            // Update(0) recomputes Position from the restored time without advancing it.
            Update(0.0f);
        }
    }
}
