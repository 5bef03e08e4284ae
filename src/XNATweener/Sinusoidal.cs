using System;

namespace XNATweener
{
    /// <summary>
    /// Static functions for calculating the Sinusoidal easing functions. 
    /// </summary>
    public static class Sinusoidal
    {
        /// <summary>
        /// Eases in using Sinusoidal function.
        /// </summary>
        /// <param name="t">Current time (in frames or seconds).</param>
        /// <param name="b">Starting value.</param>
        /// <param name="c">Change in value.</param>
        /// <param name="d">Duration (total time).</param>
        /// <returns>The next float value in the easing.</returns>
        public static float EaseIn(float t, float b, float c, float d)
        {
            // 1 - cos over a quarter turn; this gives b at t = 0 and b + c at t = d.
            return -c * (float)Math.Cos(t / d * (Math.PI / 2f)) + c + b;
        }


        /// <summary>
        /// Eases out using Sinusoidal function.
        /// </summary>
        /// <param name="t">Current time (in frames or seconds).</param>
        /// <param name="b">Starting value.</param>
        /// <param name="c">Change in value.</param>
        /// <param name="d">Duration (total time).</param>
        /// <returns>The next float value in the easing.</returns>
        public static float EaseOut(float t, float b, float c, float d)
        {
            // Sin over a quarter turn: steep at the start and flat at the end.
            return c * (float)Math.Sin(t / d * (Math.PI / 2f)) + b;
        }


        /// <summary>
        /// Eases in and out using Sinusoidal function.
        /// </summary>
        /// <param name="t">Current time (in frames or seconds).</param>
        /// <param name="b">Starting value.</param>
        /// <param name="c">Change in value.</param>
        /// <param name="d">Duration (total time).</param>
        /// <returns>The next float value in the easing.</returns>
        public static float EaseInOut(float t, float b, float c, float d)
        {
            // Half a cosine cycle gives b + c/2 at the midpoint and b + c at t = d.
            return -c / 2f * ((float)Math.Cos(Math.PI * t / d) - 1f) + b;
        }
    }
}
