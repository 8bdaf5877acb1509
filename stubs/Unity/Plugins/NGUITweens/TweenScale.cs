// Stands in for the NGUI-style tween components (UITweener family): scales its object.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    /// <summary>
    /// tweenFunction is ignored here; the curve is never applied.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 from, Vector3 to, float delay = 0f, AnimationCurve tweenFunction = null)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = from;
        tween.to = to;
        tween.delay = delay;
        return tween;
    }

    public static void Stop(GameObject go)
    {
        Stop<TweenScale>(go);
    }

    protected override void Apply(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}
