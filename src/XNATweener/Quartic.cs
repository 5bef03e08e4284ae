/*
 * Quartic easing, where the value follows the fourth power of t over d, going from b at t = 0 to b
 * + c at t = d.
 */
namespace XNATweener
{
    public static class Quartic
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            t /= d;
            return c * t * t * t * t + b;
        }
        public static float EaseOut(float t, float b, float c, float d)
        {
            t /= d;
            // Shifting t to -1..0 makes the curve start fast and end at b + c.
            t--;
            return -c * (t * t * t * t - 1) + b;
        }
        public static float EaseInOut(float t, float b, float c, float d)
        {
            // Over the whole duration t is rescaled to 0..2. For d 2 and t 1.5, the second branch
            // shifts t to -0.5 and returns b + 0.96875c.
            if ((t = t / (d / 2)) < 1)
            {
                return c / 2 * t * t * t * t + b;
            }
            else
            {
                t -= 2;
                return -c / 2 * (t * t * t * t - 2) + b;
            }
        }

    }
}
