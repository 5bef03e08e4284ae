namespace XNATweener
{
    /// <summary>
    /// Static functions for calculating the Quadratic easing functions. 
    /// </summary>
    public static class Quadratic
    {
        /// <summary>
        /// Eases in using Quadratic function.
        /// </summary>
        /// <param name="t">Current time (in frames or seconds).</param>
        /// <param name="b">Starting value.</param>
        /// <param name="c">Change in value.</param>
        /// <param name="d">Duration (total time).</param>
        /// <returns>The next float value in the easing.</returns>
        public static float EaseIn(float t, float b, float c, float d)
        {
            // t becomes the progress from 0 to 1; at t = d/2 with b = 0 and c = 10, the result is
            // 10 * 0.25 = 2.5.
            t /= d;
            return c * t * t + b;
        }

        /// <summary>
        /// Eases out using Quadratic function.
        /// </summary>
        /// <param name="t">Current time (in frames or seconds).</param>
        /// <param name="b">Starting value.</param>
        /// <param name="c">Change in value.</param>
        /// <param name="d">Duration (total time).</param>
        /// <returns>The next float value in the easing.</returns>
        public static float EaseOut(float t, float b, float c, float d)
        {
            t /= d;
            // -c * t * (t - 2) rises quickly and then flattens; at half the duration, with c = 10,
            // it gives 7.5.
            return -c * t * (t - 2f) + b;
        }

        /// <summary>
        /// Eases in and out using Quadratic function.
        /// </summary>
        /// <param name="t">Current time (in frames or seconds).</param>
        /// <param name="b">Starting value.</param>
        /// <param name="c">Change in value.</param>
        /// <param name="d">Duration (total time).</param>
        /// <returns>The next float value in the easing.</returns>
        public static float EaseInOut(float t, float b, float c, float d)
        {
            // t is rescaled so that the first half of the duration runs from 0 to 1. Each half
            // covers c / 2, so the curve is at b + c / 2 at the midpoint.
            if ((t /= d / 2f) < (1f))
            {
                return (c / 2f) * (t * t) + b;
            }
            else
            {
                t -= 1f;
                // Here t runs from 0 to 1 again over the second half; at its end, -c/2 * (1 * -1 -
                // 1) adds the other c / 2.
                return -c / 2f * (t * (t - 2f) - 1f) + b;
            }
        }
    }

}
