// Stands in for DOTween (DG.Tweening.Core): writes a tween's current value.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T value);
}
