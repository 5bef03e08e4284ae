namespace XNATweener
{
    /// <summary>
    /// Back curves overshoot their range. overshot 1.70158 sets how far; the parameters are as in
    /// Quartic.
    /// </summary>
    public static class Back
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            float overshot = 1.70158f, cng, time;
            cng = c; time = t;
            time /= d;
            // Dips below b early on, then reaches b + c at t = d.
            return cng * time * time * ((overshot + 1f) * time - overshot) + b;
        }
        public static float EaseOut(float t, float b, float c, float d)
        {
            float overshot = 1.70158f, cng, time;
            cng = c; time = t;
            time = t / d - 1f;
            // Passes b + c before settling on it at t = d.
            return cng * (time * time * ((overshot + 1f) * time + overshot) + 1f) + b;
        }
        public static float EaseInOut(float t, float b, float c, float d)
        {
            float overshot = 1.70158f, cng, time;
            if ((t = t / (d / 2f)) < 1f)
            {
                cng = c / 2f; time = t * t;
                // Scaling by 1.525 makes the halved curve overshoot by a similar share of its own
                // half.
                overshot *= 1.525f;
                return cng * (time * ((overshot + 1f) * t - overshot)) + b;
            }
            else
            {
                cng = c / 2f;
                time = t - 2f;
                t = time;
                time *= t;
                overshot *= 1.525f;
                // The + 2 lifts the mirrored half to end at b + c. Example: t = d/2 gives b + c/2.
                return cng * (time * ((overshot + 1f) * t + overshot) + 2) + b;
            }
        }
    }
}
