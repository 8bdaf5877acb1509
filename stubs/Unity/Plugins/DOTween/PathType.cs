// Stands in for DOTween (DG.Tweening): the curve kind of DOPath (the stand-in runs straight between points).
namespace DG.Tweening
{
    public enum PathType
    {
        CatmullRom
    }
}
