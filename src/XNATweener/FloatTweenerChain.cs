/*
 * Animates a single float along a tweener chain with straight-line interpolation, and reads a
 * saved chain back in the order Serialize writes it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RenbeTo;

namespace XNATweener
{
    public class FloatTweenerChain : TweenerChain<float>
    {
        public FloatTweenerChain()
        {
        }

        public FloatTweenerChain(float start) : base(start) { }

        public FloatTweenerChain(float start, IEnumerable<TweenerNode<float>> nodes) : base(start, nodes, false) { }

        /// <summary> 将每个值插值到另一个值（Position ＝ 终点 - 起点）*百分比+ 起点。 与动画链一起使用。 </summary>
        protected override float Lerp(float start, float end, float amount)
        {
            // Example: start 2, end 10 and amount 0.25 give 8 * 0.25 + 2 = 4; an amount outside 0
            // to 1 gives a value outside the two ends.
            return (end - start) * amount + start;
        }

        public override void Deserialize(Serializer serializer)
        {
            BasicDeserialize(serializer);

            chainStart = Position = serializer.Deserialize<float>();
            int count = serializer.Deserialize<int>();

            for (int i = 0; i < count; i++)
            {
                // Object initializer members run in the order written, which matches the target,
                // duration and easing index stored for each node.
                TweenerNode<float> node = new TweenerNode<float>() // 动画节点
                    {
                        To = serializer.Deserialize<float>(),
                        Duration = serializer.Deserialize<float>(),
                        TweeningFunction = TweeningFunctions[serializer.Deserialize<int>()]
                    };

                nodes.Add(node);
            }

            Update(0.0f);

        }
    }
}
