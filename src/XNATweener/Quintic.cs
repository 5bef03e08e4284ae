/*
 * Quintic easing scales the change c by the fifth power of progress t/d; at half the duration,
 * EaseInOut's second branch gives (-1)^5 + 2 = 1, so it returns b + c/2.
 */
namespace XNATweener
{
    public static class Quintic
    {

        public static float EaseIn(float t, float b, float c, float d)
        {
            return c*(t/=d)*t*t*t*t + b;
        }

        public static float EaseOut(float t, float b, float c, float d)
        {
            return c*((t=t/d - 1.0F)*t*t*t*t + 1.0F) + b;
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            if ((t/=d/2.0F) < 1.0F)
            {
                return c/2.0F*t*t*t*t*t + b;
            }
            
            return c/2.0F*((t-=2.0F)*t*t*t*t + 2.0F) + b;
        }

    }
}
