// Stands in for the NGUI-style tween components (UITweener family): a component that moves one value from "from" to "to"
// over its duration on the frame clock, then runs onFinishedAction. The ease method is not applied.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        EaseIn,
        EaseOut,
        EaseInOut
    }

    public Method method;
    public float delay;
    public float duration = 1f;
    public Action onFinishedAction;

    private float _elapsed;
    private bool _autoDestroy;

    public void SetAutoDestroy(bool autoDestroy)
    {
        _autoDestroy = autoDestroy;
    }

    protected abstract void Apply(float t);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = 0f;
        tween._elapsed = 0f;
        tween.onFinishedAction = null;
        tween.enabled = true;
        return tween;
    }

    protected static void Stop<T>(GameObject go) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween != null)
            tween.enabled = false;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        if (_elapsed < delay)
            return;
        float t = duration <= 0f ? 1f : Mathf.Clamp01((_elapsed - delay) / duration);
        Apply(t);
        if (t < 1f)
            return;
        enabled = false;
        onFinishedAction?.Invoke();
        if (_autoDestroy)
            Destroy(this);
    }
}
