/*
 * Cubic easing from b at t = 0 to b + c at t = d. At t = d/2, EaseIn gives b + c/8 and EaseOut
 * gives b + 7c/8. EaseInOut splits the curve at the midpoint and gives b + c/2 there.
 */
using Microsoft.Xna.Framework;

namespace XNATweener
{
    public static class Cubic
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            t /= d;
            return (c * t * t * t + b);
        }
        public static float EaseOut(float t, float b, float c, float d)
        {
            t = t / d - 1;
            return ((c * (t * t * t + 1)) + b);
        }
        public static float EaseInOut(float t, float b, float c, float d)
        {
            if((t /= d / 2) < 1)
            {
                return c / 2 * t * t * t + b;
            }
            else
            {
                t -= 2;
                return (c / 2 * (t * t * t + 2) + b);
            }
        }
    }
}
