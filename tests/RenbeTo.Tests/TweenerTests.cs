/*
 * Tests the easing functions and the tweener chains. Each easing function takes (t, b, c, d) and
 * runs from b at t = 0 to b + c at t = d. A chain plays its nodes one after another, with waits
 * that take time, pauses that hold until RemovePause, and optional looping.
 */
using System;
using Microsoft.Xna.Framework;
using XNATweener;
using Xunit;

namespace RenbeTo.Tests
{
    public class TweenerTests
    {
        [Fact]
        public void EveryEasingFunctionRunsFromBToBPlusC()
        {
            foreach (TweeningFunction ease in TweenerChain<float>.TweeningFunctions)
            {
                string name = ease.Method.DeclaringType.Name + "." + ease.Method.Name;
                // With b = 3, c = 8 and d = 2 the ends are 3 and 11, and each EaseInOut passes 3 +
                // 8 / 2 = 7 at t = 1.
                Assert.True(Math.Abs(ease(0, 3, 8, 2) - 3) < 1e-3, name + " at 0");
                Assert.True(Math.Abs(ease(2, 3, 8, 2) - 11) < 1e-3, name + " at d");
                if (ease.Method.Name == "EaseInOut")
                    Assert.True(Math.Abs(ease(1, 3, 8, 2) - 7) < 1e-3, name + " at d/2");
            }
            // Back overshoots, dipping below b early and passing b + c late.
            Assert.True(Back.EaseIn(0.5f, 0, 1, 2) < 0);
            Assert.True(Back.EaseOut(1.5f, 0, 1, 2) > 1);
        }

        [Fact]
        public void ChainsRunThroughTheirNodesWaitsAndLoops()
        {
            var chain = new FloatTweenerChain(0);
            // The timeline runs linear to 10 from 0 to 1 s, waits at 10 from 1 to 2 s, then eases
            // in back to 0 from 2 to 4 s. At 3 s, (t / d)² = 0.25 gives 10 - 10 × 0.25 = 7.5.
            chain.Add(10, 1, Linear.EaseNone).AddWait(1).Add(0, 2, Quadratic.EaseIn);
            chain.Update(0.5f);
            Assert.Equal(5, chain.Position);
            chain.Update(1);
            Assert.Equal(10, chain.Position);
            chain.Update(1.5f);
            Assert.Equal(7.5f, chain.Position);
            Assert.False(chain.IsComplete);
            chain.Update(5);
            Assert.True(chain.IsComplete);
            Assert.False(chain.IsPaused());
            Assert.Equal(0, chain.Position);
            chain.Reset();
            Assert.Equal(0, chain.Position);
            chain.Update(1);
            Assert.Equal(10, chain.Position);

            var color = new ColorTweenerChain(Color.Black);
            color.IsLooping = true;
            color.Add(Color.White, 1, Linear.EaseNone);
            // 1.25 s on a looping 1-second node wraps to 0.25, a quarter of the way from black to
            // white, expected as 63 per channel.
            color.Update(1.25f);
            Assert.Equal(new Color(63, 63, 63), color.Position);
            Assert.False(color.IsComplete);

            var vector = new Vector2TweenerChain(Vector2.Zero, new[] { new TweenerNode<Vector2>(new Vector2(10, -20), 2, Linear.EaseIn) });
            vector.Update(1);
            Assert.Equal(new Vector2(5, -10), vector.Position);
        }

        [Fact]
        public void APauseHoldsTheChainUntilItIsRemoved()
        {
            var chain = new FloatTweenerChain(0);
            chain.Add(5, 1, Linear.EaseNone).AddPause().Add(10, 1, Linear.EaseNone);
            chain.Update(2);
            Assert.True(chain.IsPaused());
            Assert.Equal(5, chain.Position);
            chain.Update(100);
            Assert.Equal(5, chain.Position);
            // The extra second from Update(2) is not carried past the pause. After RemovePause,
            // 0.5 s into the 5 to 10 node gives 7.5, not 10.
            chain.RemovePause();
            chain.Update(0.5f);
            Assert.Equal(7.5f, chain.Position);

            var leading = new FloatTweenerChain(0);
            leading.AddPause();
            leading.Add(10, 1, Linear.EaseNone);
            leading.Update(0.5f);
            Assert.Equal(0, leading.Position);
            leading.RemovePause();
            leading.Update(0.5f);
            Assert.Equal(5, leading.Position);

            var ahead = new FloatTweenerChain(0);
            ahead.Add(10, 1, Linear.EaseNone).AddPause().Add(20, 1, Linear.EaseNone);
            ahead.Update(0.5f);
            // A pause removed before the chain reaches it is skipped: 1.5 s in total lands halfway
            // through the second node, at 15.
            ahead.RemovePause();
            ahead.Update(0.1f);
            Assert.Equal(6, ahead.Position, 3);
            ahead.Update(0.9f);
            Assert.Equal(15, ahead.Position, 3);

            // With no pause left, RemovePause changes nothing: 0.75 s into the 5 to 10 node gives
            // 8.75.
            chain.RemovePause();
            chain.Update(0.25f);
            Assert.Equal(8.75f, chain.Position);

            // A frame longer than the whole loop leaves the search starting past the last node.
            var looping = new FloatTweenerChain(0);
            looping.IsLooping = true;
            looping.Add(10, 1, Linear.EaseNone);
            looping.Update(2.5f);
            looping.RemovePause();
            looping.Update(0.25f);
            // 2.75 s wraps to 0.75 of the 1-second node, giving 7.5.
            Assert.Equal(7.5f, looping.Position);
        }
    }
}
