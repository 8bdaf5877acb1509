/*
 * Keeps the minimap hidden until its image loads, then fades it in over 0.4 s after 0.2 s; closing
 * hides it at once.
 */
using DG.Tweening;
using UnityEngine;

public class MiniMapAnimationController : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _canvasGroup;
    public void Init()
    {
        _canvasGroup.alpha = 0;
    }

    public void OnImageLoaded()
    {
        _canvasGroup.DOKill();
        _canvasGroup.DOFade(1, 0.4f).SetEase(Ease.InOutQuint).SetDelay(0.2f);
    }

    public void OnClose()
    {
        _canvasGroup.alpha = 0;
    }
}
