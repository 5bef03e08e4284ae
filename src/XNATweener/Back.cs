/*
 * Three easing functions that return b when t is 0 and b + c when t equals d, going past that
 * range on the way.
 */
namespace XNATweener
{
    /// <summary>
    /// Back curves overshoot their range. overshoot 1.70158 sets how far; the parameters are as in
    /// Quartic.
    /// </summary>
    public static class Back
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            float overshoot = 1.70158f;
            t /= d;
            // At half the duration this gives about b - 0.088c, dipping below b before rising to b
            // + c.
            return c * t * t * ((overshoot + 1f) * t - overshoot) + b;
        }
        public static float EaseOut(float t, float b, float c, float d)
        {
            float overshoot = 1.70158f;
            t = t / d - 1f;
            return c * (t * t * ((overshoot + 1f) * t + overshoot) + 1f) + b;
        }
        public static float EaseInOut(float t, float b, float c, float d)
        {
            float overshoot = 1.70158f;
            // Each half runs over d / 2, with t rescaled to 0..2. The 1.525 factor enlarges a
            // local copy, so every call starts from the base overshoot.
            if ((t = t / (d / 2f)) < 1f)
            {
                overshoot *= 1.525f;
                return c / 2f * (t * t * ((overshoot + 1f) * t - overshoot)) + b;
            }
            else
            {
                t -= 2f;
                overshoot *= 1.525f;
                return c / 2f * (t * t * ((overshoot + 1f) * t + overshoot) + 2) + b;
            }
        }
    }
}
