/*
 * Bounce easing built from EaseOut. EaseIn mirrors it, and EaseInOut joins the two over halves of
 * the duration.
 */
namespace XNATweener
{
    public static class Bounce
    {
        public static float EaseOut(float t, float b, float c, float d)
        {
            // EaseOut is made of four parabolas split at 1, 2 and 2.5 over 2.75. Since 7.5625 is
            // 2.75 squared, each piece reaches exactly 1 at its ends; the first gives c + b at
            // 1/2.75.
            if ((t = t / d) < (1 / 2.75))
            {
                return c * (7.5625f * t * t) + b;
            }
            else if (t < (2 / 2.75))
            {
                return c * (7.5625f * (t -= (1.5f / 2.75f)) * t + .75f) + b;
            }
            else if (t < (2.5 / 2.75))
            {
                return c * (7.5625f * (t -= (2.25f / 2.75f)) * t + .9375f) + b;
            }
            else
            {
                return c * (7.5625f * (t -= (2.625f / 2.75f)) * t + .984375f) + b;
            }
        }
        public static float EaseIn(float t, float b, float c, float d)
        {
            // Reverses EaseOut in both time and value, so the bounces come at the start.
            return c - EaseOut(d - t, 0, c, d) + b;
        }
        public static float EaseInOut(float t, float b, float c, float d)
        {
            // Each half runs its curve at double speed over half of c, and the second half adds
            // c/2 on top.
            if (t < d / 2f) return EaseIn(t * 2f, 0, c, d) * .5f + b;
            else return EaseOut(t * 2f - d, 0, c, d) * .5f + c * .5f + b;
        }
    }
}
