// Stands in for the NGUI-style tween components (UITweener family): fades the Graphic or CanvasGroup on its object.
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    /// <summary>
    /// ignoreTimeScale is ignored: the tween always runs on the scaled frame clock.
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float from, float to, bool ignoreTimeScale = true)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    public static void Stop(GameObject go)
    {
        Stop<TweenAlpha>(go);
    }

    protected override void Apply(float t)
    {
        float alpha = Mathf.Lerp(from, to, t);
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            Color c = graphic.color;
            c.a = alpha;
            graphic.color = c;
            return;
        }
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
            group.alpha = alpha;
    }
}
