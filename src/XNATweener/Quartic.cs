namespace XNATweener
{
    /// <summary>
    /// Quartic curves: t is elapsed time, b the start value, c the total change, d the duration; a
    /// d of 0 divides by zero.
    /// </summary>
    public static class Quartic
    {
        /// <summary>
        /// Example: at t = d/2 this gives b + c/16.
        /// </summary>
        public static float EaseIn(float t, float b, float c, float d)
        {
            float time, cng;
            cng = c; time = t;
            time /= d;
            return cng * time * time * time * time + b;
        }
        public static float EaseOut(float t, float b, float c, float d)
        {
            float time, cng;
            cng = -c; time = t;
            time /= d;
            // Shifting time to -1..0 makes the curve start fast and end at b + c.
            time--;
            return cng * (time * time * time * time - 1) + b;
        }
        public static float EaseInOut(float t, float b, float c, float d)
        {
            float time, cng;
            // t is rescaled to half-durations, 0 to 2; the second half is shifted by 2 and
            // mirrored.
            if ((t = t / (d / 2)) < 1)
            {
                cng = c / 2; time = t;
                return cng * time * time * time * time + b;
            }
            else
            {
                cng = -c / 2;
                time = t - 2;
                t = time;
                return cng * (time * time * time * time - 2) + b;
            }
        }

    }
}
