/*
 * One tween step: the target value To, reached over Duration using the given easing function.
 */
namespace XNATweener
{
    public struct TweenerNode<T>
    {
        public T To;

        public float Duration;

        public TweeningFunction TweeningFunction;

        public TweenerNode(T to, float duration, TweeningFunction function)
        {
            To = to;
            Duration = duration;
            TweeningFunction = function;
        }
    }
}
