/*
 * Hides an optional Image while the attached scroll rect is being dragged. It sets the Image's
 * alpha to 0 when a drag begins and to 1 when it ends, keeping its RGB.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(HorizontalInfinityScrollRect))]
public class DisableObjectOnScrollDrag : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    [SerializeField]
    private Image _hideContent;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (_hideContent == null)
            return;

        Color newColor = _hideContent.color;
        newColor.a = 0f;
        _hideContent.color = newColor;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (_hideContent == null)
            return;

        // Alpha is restored to 1 whatever it was before the drag, so a half-transparent Image ends
        // up fully opaque.
        Color newColor = _hideContent.color;
        newColor.a = 1f;
        _hideContent.color = newColor;
    }
}
