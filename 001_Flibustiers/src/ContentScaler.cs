/*
 * Shrinks a set of RectTransforms uniformly when this component's own rect is narrower or shorter
 * than a fixed reference size, and restores unit scale otherwise. The scale is worked out on Awake
 * and again whenever Unity reports that the rect's size changed, so the content follows layout and
 * window resizes.
 */
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.EventSystems;

public class ContentScaler: UIBehaviour
{
    [SerializeField]
    private RectTransform[] _contentRects;

    [SerializeField]
    private float _constantWidth;

    [SerializeField]
    private float _constantHeight;
    
    private void CalculateScale()
    {
        RectTransform parentRect = transform as RectTransform;
        // Scale never goes above 1, because a rect at least as large as the reference on both axes
        // takes the else branch.
        if (parentRect != null && (parentRect.rect.width < _constantWidth || parentRect.rect.height < _constantHeight))
        {
            // Example: with a 1000x500 reference and a 800x500 rect, scale = min(0.8, 1.0) = 0.8,
            // so shrinking applies if either axis shrinks.
            float scale = Mathf.Min((parentRect.rect.width / _constantWidth),(parentRect.rect.height / _constantHeight)); 
            _contentRects.ForEach(c => c.localScale = Vector2.one * scale);
        }
        else
        {
            _contentRects.ForEach(c => c.localScale = Vector3.one);
        }
    }

	protected override void Awake()
	{
		base.Awake();
        CalculateScale();
	}

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        CalculateScale();
    }
}
