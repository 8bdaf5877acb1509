// Stands in for DOTween (DG.Tweening): the chained settings and callbacks of a tween.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Setters store values on the tween, skipping null; unlike DOTween, SetEase, SetAutoKill and
    /// SetLookAt do nothing: tweens stay linear, are always removed when done and never face along
    /// a path.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null)
                t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null)
                t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (t != null)
                t.isRelative = true;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            return t;
        }

        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            if (t != null)
                t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, Action action) where T : Tween
        {
            if (t != null)
                t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, Action action) where T : Tween
        {
            if (t != null)
                t.onStepComplete = action;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
                t.Kill(complete);
        }
    }
}
