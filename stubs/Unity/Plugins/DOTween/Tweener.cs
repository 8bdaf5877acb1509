// Stands in for DOTween (DG.Tweening): a tween of one value from its current value to an end value.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);
    }
}
