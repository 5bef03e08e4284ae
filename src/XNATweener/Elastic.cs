/*
 * Elastic easing curves with the same (t, b, c, d) parameters, oscillating with exponentially
 * changing size. The period p is 0.3 of the duration, 0.45 for in-out, the amplitude a equals c,
 * and the phase shift s is a quarter period; the start and end times return b and b + c directly.
 */
using System;

namespace XNATweener
{
    public class Elastic
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            if (t == 0)
            {
                return b;
            }

            if ((t = t / d) == 1)
            {
                return b + c;
            }

            float p = d * .3f;
            float a = c;
            float s = p / 4;

            // After t -= 1 the factor 2^(10 t) is 2^-10 at the start and 1 at the end, so the
            // swing grows toward the end.
            return -(float)(a * Math.Pow(2, 10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
        }

        public static float EaseOut(float t, float b, float c, float d)
        {
            if (t == 0)
            {
                return b;
            }

            if ((t = t / d) == 1)
            {
                return b + c;
            }

            float p = d * .3f;
            float a = c;
            float s = p / 4;

            // Here the factor 2^(-10 t) shrinks from 1 to 2^-10, so the swing dies away as the
            // value settles on b + c.
            return (float)(a * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) + c + b);
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            if (t == 0)
            {
                return b;
            }

            // t runs 0..2 over the duration; the first half uses the ease-in shape and the second
            // the ease-out shape, each at half size.
            if ((t = t / (d / 2)) == 2)
            {
                return b + c;
            }

            float p = d * (.3f * 1.5f);
            float a = c;
            float s = p / 4;

            if (t < 1)
            {
                return -.5f * (float)(a * Math.Pow(2, 10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
            }
            return (float)(a * Math.Pow(2, -10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p) * .5 + c + b);
        }
    }
}
