// Stands in for DOTween (DG.Tweening): ease curves by name (the stand-in runs every tween linearly).
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine,
        OutQuad,
        InOutQuad,
        InOutCubic,
        OutQuart,
        InOutQuart,
        InOutQuint,
        OutExpo,
        OutCirc,
        InOutCirc,
        InBack,
        OutBack,
        InOutBack
    }
}
