/*
 * Base for tooltips placed over a map cell. It converts two world points, the top and bottom of
 * the cell, into canvas coordinates and passes them to the subclass through OnPosition. The
 * subclass fills its content through SetContent. When pooled, the tooltip stays on its object but
 * is hidden by setting the alpha of a CanvasGroup added in Awake to zero.
 */
using BelneVo.Flibustiers.Common.Api;
using Utils;
using Map;
using Map.Objects;
using UnityEngine;
using UnityEngine.UI;

namespace Map.View.GUI
{
  public abstract class MapGUICellTooltip : RectTransformBehaviour, IPoolBehaviour
  {
    private Vector2 _topPosition;

    private Vector2 _bottomPosition;

    private Canvas _canvas;

    private Camera _viewCamera;

    private Vector3 _topWorldPosition;

    private Vector3 _bottomWorldPosition;

    private int _iterations;

    private CanvasGroup _innerCanvas;

    public abstract void SetContent(KingdomCellObjectRpc data, CellOwnerType cellOwnerType, AllianceHallInfoCropped allianceHallInfo);

    protected abstract void OnPosition(Vector2 topPosition, Vector2 bottomPosition);

    /// <summary>
    /// Stores the canvas, camera and both world points, then calculates and applies the canvas
    /// positions before enabling the behaviour.
    /// </summary>
    public virtual void SetPosition(Canvas canvas, Camera viewCamera, Vector3 topPosition, Vector3 bottomPosition)
    {
      _canvas = canvas;
      _viewCamera = viewCamera;
      _topWorldPosition = topPosition;
      _bottomWorldPosition = bottomPosition;

      Calc();
      OnPosition(_topPosition, _bottomPosition);

      enabled = true;
      _iterations = 2;
    }

    private void Calc()
    {
      _topPosition = WorldToCanvas(_canvas, _topWorldPosition, _viewCamera);
      _bottomPosition = WorldToCanvas(_canvas, _bottomWorldPosition, _viewCamera);
    }

    /// <summary>
    /// Maps a viewport point (0 to 1 on each axis) onto the canvas size, measured from the canvas
    /// center. Example: on a 1920 by 1080 canvas, viewport (0.25, 1) gives (-480, 540) and viewport
    /// (0.5, 0.5) gives (0, 0).
    /// </summary>
    public static Vector2 WorldToCanvas(Canvas canvas, Vector3 worldPosition, Camera camera)
    {
      var viewportPosition = camera.WorldToViewportPoint(worldPosition);
      var canvasRect = canvas.GetComponent<RectTransform>();

      var result = new Vector2(
        viewportPosition.x * canvasRect.sizeDelta.x - (canvasRect.sizeDelta.x * 0.5f),
        viewportPosition.y * canvasRect.sizeDelta.y - (canvasRect.sizeDelta.y * 0.5f));
      return result;
    }

    private void Awake()
    {
      // A non-interactable CanvasGroup lets pooling hide the tooltip through alpha alone.
      _innerCanvas = gameObject.AddComponent<CanvasGroup>();
      _innerCanvas.interactable = false;
    }

    public void ToPool()
    {
      _innerCanvas.alpha = 0;
    }

    public void FromPool()
    {
      _innerCanvas.alpha = 1;
    }
  }
}
