/*
 * Fades a reward item widget and its rays effect in and out with DOTween tweens.
 */
using DG.Tweening;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

public class DailyRewardItemWidget : GenericItemWidget
{
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private Material _raysMaterial;
    [SerializeField] private MeshRenderer _meshRenderer;

    public void Init(InventoryItem itemId, bool isNegative = false)
    {
        _canvasGroup.alpha = 0;
        // A per-widget copy of the material lets each widget fade its rays without changing others
        // that share _raysMaterial; both the panel and the rays start fully transparent.
        _meshRenderer.sharedMaterial = Instantiate(_raysMaterial);
        _meshRenderer.sharedMaterial.color = _meshRenderer.sharedMaterial.color.WithAlpha(0);
        Init(itemId, isNegative, false);
    }

    public void Show(float delay = 0)
    {
        _canvasGroup.DOFade(1, 0.2f).SetDelay(delay);
        _meshRenderer.sharedMaterial.DOFade(0.5f, 0.5f).SetDelay(delay);
    }

    public void Hide(float delay = 0)
    {
        // Hiding fades the rays in 0.15 s, faster than the 0.3 s panel fade.
        _canvasGroup.DOFade(0, 0.3f).SetDelay(delay);
        _meshRenderer.sharedMaterial.DOFade(0, 0.15f).SetDelay(delay);
    }
}
