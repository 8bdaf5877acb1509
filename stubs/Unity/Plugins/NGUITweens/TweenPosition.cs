// Stands in for the NGUI-style tween components (UITweener family): moves its RectTransform's anchored position.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenPosition BeginForRectTransform(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.GetComponent<RectTransform>().anchoredPosition;
        tween.to = pos;
        return tween;
    }

    protected override void Apply(float t)
    {
        GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(from, to, t);
    }
}
