/*
 * Cell tooltip showing a name and a level: the level label sits at the cell's top canvas point and
 * the name at its bottom point.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Utils;
using Map;
using Map.Objects;
using UnityEngine;
using UnityEngine.UI;

namespace Map.View.GUI
{
  public class MapGUINpcTooltip : MapGUICellTooltip
  {
    [Header("Transfrom")]
    [SerializeField] private RectTransform _levelTransform;
    [SerializeField] private RectTransform _nameTransform;

    [Header("Content")]
    [SerializeField] private Text _level;
    [SerializeField] private Text _name;
    [SerializeField] private Image _levelImage;

    public override void SetContent(KingdomCellObjectRpc data, CellOwnerType cellOwnerType, AllianceHallInfoCropped allianceHallInfo)
    {
      _name.text = data.GetName();
      _level.text = data.ObjectLevel.ToString();

      // Objects with level 0 or below show no level label.
      _levelTransform.gameObject.SetActive(data.ObjectLevel > 0);
    }

    protected override void OnPosition(Vector2 topPosition, Vector2 bottomPosition)
    {
      _levelTransform.anchoredPosition = topPosition;
      _nameTransform.anchoredPosition = bottomPosition;
    }
  }
}
