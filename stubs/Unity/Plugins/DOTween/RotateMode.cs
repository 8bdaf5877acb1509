// Stands in for DOTween (DG.Tweening): how DORotate turns (the stand-in moves the Euler angles straight).
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }
}
