namespace XNATweener
{
    /// <summary> 静态类，包含线性缓和函数。 
    /// <remarks >即用于xxxChain的动画播放 t --time,经历的时间; b--begin,起始值; c--change,变化量; d--duration,持续时间</remarks>
    /// </summary>
    public static class Linear
    {
        /// <summary> 调整变换的速度以使变换保持不变。 该函数返回与输入成一比一的值，以便 动画播放速度不变.</summary>
        /// <param name="t">目前为止的时间。 </param>
        /// <param name="b">起始值。 </param>
        /// <param name="c">要转换的内容量。 </param>
        /// <param name="d">动画的总时间。 可以使用较大的时间来减慢转换。 </param>
        /// <returns> 在测试时间提供的开始值和目标值之间的插值。 </returns>
        public static float EaseNone(float t, float b, float c, float d)
        {
            //b---起始值, c---变化量, t---当前时间, d---动画持续时间, 按经过时间的比例一比一插值
            //所有缓动方程都需要使用这四个参数(b,c,d,t),这适用于所有的缓动方程
            return c * t / d + b;

        }

        /// <summary> 线性变换，与EaseNone相同。 </summary>
        /// <returns> 在测试时间提供的开始值和目标值之间的插值。 </returns>
        public static float EaseIn(float t, float b, float c, float d)
        {
            // For example, t=0.5, b=0, c=1 and d=2 give 0.25. A d of zero makes float division
            // return infinity or NaN.
            return c * t / d + b;
        }

        /// <summary> 线性变换，与EaseNone相同。 </summary>
        /// <returns> 在测试时间提供的开始值和目标值之间的插值。 </returns>
        public static float EaseOut(float t, float b, float c, float d)
        {
            // Output is identical to EaseIn and EaseNone, yet each has its own index in
            // TweeningFunctions for saving.
            return c * t / d + b;
        }

        /// <summary> 线性变换，与EaseNone相同。 </summary>
        /// <returns> 在测试时间提供的开始值和目标值之间的插值。 </returns>
        public static float EaseInOut(float t, float b, float c, float d)
        {
            // Output is identical to EaseIn and EaseNone, yet each has its own index in
            // TweeningFunctions for saving.
            return c * t / d + b;
        }
    }
}
