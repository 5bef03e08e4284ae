/*
 * Plays a value through a list of nodes; each node eases from the previous node's target (or from
 * the chain start, for the first node) to its own target over its duration. Update adds elapsed
 * time, and UpdateCurrentNode moves the node index forward while the time is past the current
 * node's end. The node's easing function then yields a fraction, which the subclass's Lerp turns
 * into Position. A node whose duration is float.MaxValue is a pause: it holds the previous target
 * until RemovePause deletes it. Serialize writes progress, start value, count and nodes, and each
 * subclass's Deserialize reads them back in that order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RenbeTo;

namespace XNATweener
{
    public abstract class TweenerChain<T> : ISerializable
    {
        /// <summary>
        /// Node i runs from nodes[i-1].To, or from chainStart when i is 0, to nodes[i].To.
        /// </summary>
        protected List<TweenerNode<T>> nodes;                   // 动画节点列表
        protected T chainStart;                                  // 动画链的起始值

        /// <summary>
        /// Saved nodes store their easing function as an index into this table, so the order of
        /// entries is part of the saved format; reordering or inserting entries changes which
        /// function a saved chain loads.
        /// </summary>
        public static readonly TweeningFunction[] TweeningFunctions = {
                                                               Back.EaseIn,             Back.EaseInOut,             Back.EaseOut,
                                                               Bounce.EaseIn,           Bounce.EaseInOut,           Bounce.EaseOut,
                                                               Circular.EaseIn,         Circular.EaseInOut,         Circular.EaseOut,
                                                               Cubic.EaseIn,            Cubic.EaseInOut,            Cubic.EaseOut,
                                                               Elastic.EaseIn,          Elastic.EaseInOut,          Elastic.EaseOut,
                                                               Exponential.EaseIn,      Exponential.EaseInOut,      Exponential.EaseOut,
                                                               Linear.EaseIn,           Linear.EaseInOut,           Linear.EaseOut,      Linear.EaseNone,
                                                               Quadratic.EaseIn,        Quadratic.EaseInOut,        Quadratic.EaseOut,
                                                               Quartic.EaseIn,          Quartic.EaseInOut,          Quartic.EaseOut,
                                                               Quintic.EaseIn,          Quintic.EaseInOut,          Quintic.EaseOut,
                                                               Sinusoidal.EaseIn,       Sinusoidal.EaseInOut,       Sinusoidal.EaseOut
                                                           };

        /// <summary> 当前动画的当前位置 (value) </summary>
        private T position;
        private bool isLooping;    // 是否循环播放动画链

        /// <summary> 当前动画是否已完成 </summary>
        public bool IsComplete { get { return !IsLooping && currentNode >= nodes.Count; } }
        /// <summary> 当前动画的当前位置 (value) </summary>
        public T Position { get { return position; } protected set { position = value; } }
        /// <summary> 是否循环播放动画链 </summary>
        public bool IsLooping { get { return isLooping; } set { isLooping = value; } }

        /// <summary>
        /// Measured from the start of the chain, or from the start of the current cycle once a loop
        /// has wrapped.
        /// </summary>
        private float totalElapsedTime = 0.0f;      // 动画已进行的时间
        /// <summary>
        /// Reaches nodes.Count after the last node ends; a looping chain wraps it back to 0 on the
        /// next Update.
        /// </summary>
        private int currentNode = 0;                // 包含目前动画进度的节点
        /// <summary>
        /// Sum of the durations of all nodes before currentNode in the current cycle.
        /// </summary>
        private float currentNodeStartTime;         // 当前动画节点的开始时间

        /// <summary> 将每个值插值到另一个值（Position ＝ 终点 - 起点）*百分比+ 起点。 与动画链一起使用。 </summary>
        /// <param name="start">动画开始时要从（nodes [0-1] .To）动画的值</param>
        /// <param name="end">动画将要结束的值（nodes [n] .To） </param>
        /// <param name="amount">使用缓动功能后的百分比[0.0-1.0] </param>
        /// <returns> 新的动画值。 </returns>
        protected abstract T Lerp(T start, T end, float amount);

        public TweenerChain()
        {
            nodes = new List<TweenerNode<T>>();
        }

        public TweenerChain(T start)
        {
            chainStart = Position = start;
            nodes = new List<TweenerNode<T>>();
        }

        public TweenerChain(T start, IEnumerable<TweenerNode<T>> nodes, bool loop = false)
        {
            chainStart = Position = start;
            // The nodes are copied into a new list, so later changes to the caller's collection do
            // not reach the chain.
            this.nodes = new List<TweenerNode<T>>(nodes);
            IsLooping = loop;
        }

        /// <summary> 为动画链添加一个新节点。 </summary>
        /// <param name="node"> 指定链中的下一个目标。 </param>
        /// <returns> 返回它本身，所以你可以链接呼叫。 </returns>
        public TweenerChain<T> Add(TweenerNode<T> node)
        {
            nodes.Add(node);
            return this;
        }

        /// <summary> 为动画链添加一个新节点。 </summary>
        /// <param name="to">动画将要结束的值 </param>
        /// <param name="duration">这段动画的时间 </param>
        /// <param name="function">将使用缓动功能 </param>
        /// <returns> 返回它本身，所以你可以链接呼叫。 </returns>
        public TweenerChain<T> Add(T to, float duration, TweeningFunction function)
        {
            nodes.Add(new TweenerNode<T>(to, duration, function));
            return this;
        }

        /// <summary> 添加等待节点动画链。 </summary>
        /// <param name="duration">等待节点</param>
        /// <returns> 返回它本身，所以你可以链接呼叫。 </returns>
        public TweenerChain<T> AddWait(float duration)
        {
            T prev;
            // A wait holds the value the chain has reached by then: the last node's target, or the
            // start value when there are no nodes yet. Lerp then runs from that value to itself.
            if (nodes.Count == 0)
            {
                prev = chainStart;
            }
            else
            {
                prev = nodes[nodes.Count - 1].To;
            }

            return Add(prev, duration, Linear.EaseNone);
        }

        /// <summary> 添加无限长的暂停节点进入动画链。 如果TweenerChain表示包含此暂停节点的颜色色调，则颜色色调将保持稳定。 </summary>
        /// <returns> 返回它本身，所以你可以链接呼叫。 </returns>
        public TweenerChain<T> AddPause()
        {
            // Any node whose duration is exactly float.MaxValue counts as a pause:
            // UpdateCurrentNode does not move past it, and Update holds the previous target there.
            return AddWait(float.MaxValue);     // 用float.MaxValue 表示暂停
        }

        /// <summary> 移除现在暂停动画链的pause节点。 </summary>
        /// <returns> 返回它本身，所以你可以链接呼叫。 </returns>
        public TweenerChain<T> RemovePause()
        {
            // currentNode must reflect the elapsed time first, so that the search starts at the
            // node playing now.
            UpdateCurrentNode();

            // 保存当前节点
            int currentNode = this.currentNode;
            // A looping chain can stand past its last node until the next Update wraps it.
            if (IsLooping) currentNode %= nodes.Count;
            int node = currentNode;

            // Searches forward from the current node and removes only the first pause it finds.
            // Without looping it stops after the last node; with looping it wraps to index 0 and
            // stops on returning to where it began.
            do
            {
                if (node < nodes.Count && IsPauseNode(nodes[node]))
                {
                    // Removal shifts the later nodes down by one. When the pause is the node
                    // playing now, the node after it stands at this index and starts now.
                    nodes.RemoveAt(node);
                    // Example: the pause began at 3 and the total is now 10; rewinding the total
                    // to 3 lets the following node start at its beginning rather than 7 units in.
                    if (node == currentNode) totalElapsedTime = currentNodeStartTime;
                    break;
                }

                node++;

                // 如果需要循环，则索引回绕到开头
                if (IsLooping) node %= nodes.Count;

            }
            while (!IsLooping && node < nodes.Count || IsLooping && node != currentNode);

            return this;
        }

        /// <summary> 返回一个TweenerNode是否表示暂停。 </summary>
        private bool IsPauseNode(TweenerNode<T> node)
        {
            return node.Duration == float.MaxValue;
        }

        /// <summary> 返回当前节点是否表示一个暂停。 </summary>
        public bool IsPaused()
        {
            return currentNode < nodes.Count && IsPauseNode(nodes[currentNode]);
        }


        /// <summary> 将动画链中已过去的时间推进到所提供的elapsedTime，更新动画链的属性以反映此更改。 
        /// 如果动画链配置中有任何暂停，则应将暂停移除此函数 </summary>
        /// <remarks>说明 : 每次更新动画链子节点的复位等操作</remarks>
        /// <param name="elapsedTime">推进的动画链的时间量</param>
        public void Update(float elapsedTime)
        {
            // Time is added before the empty check, so it keeps growing while there are no nodes,
            // and nodes added later are measured against that total.
            totalElapsedTime += elapsedTime;        // 更新动画已进行的时间(s)

            if (nodes.Count == 0) return;

            UpdateCurrentNode();

            // 如果需要循环，则设置节点的相关参数      
            if (IsLooping && currentNode >= nodes.Count)
            {
                // On wrap, currentNodeStartTime equals one full cycle, so subtracting it keeps
                // only the overshoot. Example: durations 1 and 2 with a total of 3.5 leave a start
                // time of 3, and the next cycle begins at 0.5.
                currentNode = 0;
                totalElapsedTime -= currentNodeStartTime;
                currentNodeStartTime = 0.0f;
                Position = chainStart;
            }

            // 设置当前的动画值
            if (currentNode < nodes.Count)
            {
                T prev = currentNode == 0 ? chainStart : nodes[currentNode - 1].To;
                TweenerNode<T> node = nodes[currentNode];

                if (IsPauseNode(node))
                {
                    // A pause holds the previous target, so its easing function is never called
                    // with the float.MaxValue duration.
                    Position = prev;
                }
                else
                {
                    // totalElapsedTime(t) - currentNodeStartTime(b) 得到当前动画节点已经过的时间
                    var amount = node.TweeningFunction(totalElapsedTime - currentNodeStartTime, 0.0f, 1.0f, node.Duration);
                    // The easing call passes begin 0 and change 1, so amount is the eased fraction
                    // of the node. With Linear.EaseNone, 0.5 into a 2-unit node gives 0.25, and
                    // Position lies a quarter of the way from prev to To.
                    Position = Lerp(prev, node.To, amount);
                }

            }
            else Position = nodes[nodes.Count - 1].To;
        }

        /// <summary> 确保currentNode指的是应该执行动画的节点。 </summary>
        private void UpdateCurrentNode()
        {
            // 只要totalElapsedTime超过当前节点的结束时间，就前进到下一个节点
            while (currentNode < nodes.Count && totalElapsedTime > nodes[currentNode].Duration + currentNodeStartTime)
            {
                // The strict greater-than in the loop test keeps a time exactly at a node's end
                // inside that node, so the node is evaluated at its full duration.
                currentNodeStartTime += nodes[currentNode].Duration;
                currentNode++;
            }
        }

        /// <summary> 将动画链复位到开始处。 </summary>
        public void Reset()
        {
            totalElapsedTime = 0.0f;
            currentNode = 0;
            currentNodeStartTime = 0.0f;
            Position = chainStart;
        }

        /// <summary>
        /// IsLooping is not written, so a chain that is read back keeps whatever looping flag it
        /// already had.
        /// </summary>
        public List<byte> Serialize()
        {
            List<byte> bytes = new List<byte>();

            // 序列化TweenNodes
            foreach (var node in nodes) // 遍历每个动画节点
            {
                // Array.IndexOf compares delegates by method and target, so a delegate made anew
                // from one of the listed static methods still finds its entry.
                bytes.AddRange(Serializer.Serialize(node.To, node.Duration, Array.IndexOf(TweeningFunctions, node.TweeningFunction)));
            }

            var ret = Serializer.Serialize(
                totalElapsedTime, currentNode,                      // 已进行的时间和第几个动画节点
                currentNodeStartTime, chainStart, nodes.Count       // 节点开始时间、动画链的起始值和节点数
                );      // 序列化TweenChain本身

            // The node bytes are built first but placed after the header, which is the order in
            // which Deserialize reads them.
            ret.AddRange(bytes);

            return ret;
        }

        /// <summary>
        /// Reads only the first three header fields; a subclass calls this first, then reads the
        /// start value, the count and the nodes itself.
        /// </summary>
        protected void BasicDeserialize(Serializer serializer)
        {
            totalElapsedTime = serializer.Deserialize<float>();
            currentNode = serializer.Deserialize<int>();
            currentNodeStartTime = serializer.Deserialize<float>();
        }

        public abstract void Deserialize(Serializer serializer);
    }
}
