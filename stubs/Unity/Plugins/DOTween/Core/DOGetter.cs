// Stands in for DOTween (DG.Tweening.Core): reads the value a tween starts from.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
}
