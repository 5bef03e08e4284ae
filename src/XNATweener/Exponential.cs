/*
 * Exponential easing curves that take elapsed time t, start value b, total change c and duration
 * d.
 */
using System;

namespace XNATweener
{
    public static class Exponential
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            // Special-cased because the formula gives b + c/1024 at t = 0, not exactly b.
            return (t == 0.0F) ? b : c * (float)Math.Pow(2, 10.0F*((t/d) - 1.0F)) + b;
        }

        public static float EaseOut(float t, float b, float c, float d)
        {
            // Likewise pins the end, where the formula would stop short by c/1024.
            return (t == d) ? b + c : c * (float)(-Math.Pow(2, -10.0F*t / d) + 1.0) + b;
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            if (t == 0.0F)
            {
                return b;
            }
            
            if (t == d)
            {
                return b + c;
            }

            // t becomes progress in half-durations; the first half eases in toward b + c/2.
            if ((t /= d/2.0F) < 1.0F)
            {
                return c/2.0F * (float)Math.Pow(2,10.0F*(t - 1.0F)) + b;
            }

            return c/2.0F * (float)(-Math.Pow(2, -10.0F*(t -= 1.0F)) + 2.0) + b;
        }
    }
}
