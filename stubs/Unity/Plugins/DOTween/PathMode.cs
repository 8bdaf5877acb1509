// Stands in for DOTween (DG.Tweening): the space DOPath works in.
namespace DG.Tweening
{
    public enum PathMode
    {
        Full3D
    }
}
