/*
 * Sets the sibling LayoutElement's preferred width and height from its children's sizes, once in
 * Awake and again on each UpdateSize call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Utils.Prefs;

namespace BelneVo.Flibustiers.Client.Assets.Imported_Systems.Layout
{
  [ExecuteInEditMode]
  [RequireComponent(typeof(LayoutElement))]
  public class LayoutElementResizeByChilds : UIBehaviour

  {
    [SerializeField] private bool setWidth = true;
    [SerializeField] private bool setHeight = true;
    [SerializeField] private bool _useMaxHeight;
    [ConditionalField("_useMaxHeight")]
    [SerializeField] private float _maxHeight = float.MaxValue;
    [SerializeField] private bool ignoreInactive = true;

    private RectTransform _rectTransform;
    private LayoutElement _layout;

    protected override void Awake()
    {
      if (_layout == null)
      {
        _layout = GetComponent<LayoutElement>();
      }

      if (_rectTransform == null)
      {
        _rectTransform = GetComponent<RectTransform>();
      }

      UpdateSize();
    }

    public void UpdateSize()
    {
      // Returns early if called before Awake has cached the components, leaving the preferred
      // sizes unchanged.
      if (_rectTransform == null ||
          _layout == null)
      {
        return;
      }

      // Every box is centred on the origin, so each axis ends at the largest child value: a child
      // rect of 100x40 at anchoredPosition (10,-20) gives (90,60), and no counted children gives
      // zero.
      var bounds = new Bounds();

      if (transform.childCount > 0)
      {
        foreach (RectTransform childT in transform)
        {
          // activeSelf reads only the child's own flag.
          if (ignoreInactive && !childT.gameObject.activeSelf) continue;

          var childBounds = new Bounds(Vector3.zero, childT.rect.size - childT.anchoredPosition);
          bounds.Encapsulate(childBounds);
        }
      }

      if (setWidth)
      {
        _layout.preferredWidth = bounds.size.x;
      }

      if (setHeight)
      {
        // Width is never capped.
        _layout.preferredHeight = _useMaxHeight ? global::System.Math.Min(bounds.size.y, _maxHeight) : bounds.size.y;
      }
    }
  }
}
