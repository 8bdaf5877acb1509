// Stands in for the NGUI-style tween components (UITweener family): reports a number running from "from" to "to".
using System;
using UnityEngine;

public class TweenValue : UITweener
{
    public float from;
    public float to;
    public Action<float> onValueChanged;

    public static TweenValue Begin(GameObject go, float duration, float from, float to)
    {
        TweenValue tween = Begin<TweenValue>(go, duration);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    protected override void Apply(float t)
    {
        onValueChanged?.Invoke(Mathf.Lerp(from, to, t));
    }
}
