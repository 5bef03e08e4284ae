/*
 * Easing signature matched by the Circular and Elastic methods.
 */
namespace XNATweener
{
    public delegate float TweeningFunction(float timeElapsed, float start, float change, float duration);
}
