/*
 * Circular easing curves taking elapsed time t, start b, change c and duration d, going from b at
 * t = 0 to b + c at t = d.
 */
using System;

namespace XNATweener
{
    public static class Circular
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            return -c * ((float)Math.Sqrt(1 - (t /= d) * t) - 1) + b;
        }

        public static float EaseOut(float t, float b, float c, float d)
        {
            return c * (float)Math.Sqrt(1 - (t = t / d - 1) * t) + b;
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            // t is scaled to 0..2 over the duration; halfway, t = 1 is not below 1, so the second
            // branch gives c / 2 * (0 + 1) + b, the midpoint.
            if ((t = t / (d / 2)) < 1)
            {
                return (-c / 2) * ((float)Math.Sqrt(1 - t * t) - 1) + b;
            }
            return c / 2 * ((float)Math.Sqrt(1 - (t -= 2) * t) + 1) + b;
        }
    }
}
