/*
 * Shows a monster's health bar and percentage above its map cell. SetContent compares current
 * health with the descriptor's maximum for the monster's kind and level, and turns the ratio into
 * a bar width and a text. SetPosition places the bar using the same viewport-to-canvas conversion
 * as the cell tooltips. Pooling turns a Canvas added in Awake off and on.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Utils;
using Map;
using UnityEngine;
using UnityEngine.UI;

namespace Map.View.GUI
{
  public class MapGUIMonsterHealthbarTooltip : RectTransformBehaviour, IPoolBehaviour
  {
    [Header("Transform")]
    [SerializeField] private RectTransform _targetTransform;
    [SerializeField] private RectTransform _progressbarTransform;
    [SerializeField] private float _totalProgressWidth = 124;
    [SerializeField] private Image _progressbarImage;
    [SerializeField] private Text _percentText;

    private Vector3 _position;

    private Canvas _canvas;

    private Camera _viewCamera;

    private Canvas _innerCanvas;

    public void SetContent(KingdomCellObjectRpc data)
    {
      // The cast makes the division floating point. Example: health 30 of 120 gives 0.25, which is
      // a bar 31 wide with the default total width of 124.
      float healthPersent = (float)data.MonsterHealth / Game.Data.GetMonsterDescriptor(data.MonsterKindId, data.ObjectLevel).Health;
      // Zero or negative health still gives 0.001, so the bar keeps a sliver of width. Health
      // above the maximum is capped at 1.
      healthPersent = Mathf.Clamp(healthPersent, 0.001f, 1.0f);

      Vector2 size = _progressbarTransform.sizeDelta;
      size.x = _totalProgressWidth * healthPersent;
      _progressbarTransform.sizeDelta = size;
      _percentText.text = healthPersent.ToPersentString();
    }

    public virtual void SetPosition(Canvas canvas, Camera viewCamera, Vector3 position)
    {
      _canvas = canvas;
      _viewCamera = viewCamera;
      _position = position;
      _targetTransform.anchoredPosition = WorldToCanvas(_canvas, _position, _viewCamera);
    }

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
      // The added Canvas is what ToPool and FromPool switch off and on.
      _innerCanvas = gameObject.AddComponent<Canvas>();
    }

    public void ToPool()
    {
      _innerCanvas.enabled = false;
    }

    public void FromPool()
    {
      _innerCanvas.enabled = true;
    }
  }
}
