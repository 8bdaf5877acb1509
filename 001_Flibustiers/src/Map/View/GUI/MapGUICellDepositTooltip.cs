/*
 * Fills the map tooltip for a resource deposit cell. The deposit image is chosen from the
 * generator kind, the level text shows the object level, and an ownership icon is chosen by owner
 * type. Unlike the other cell tooltips, OnPosition moves only the level block to the top point and
 * leaves the whole tooltip in place.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using Utils;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Map.View.GUI {
    public class MapGUICellDepositTooltip : MapGUICellTooltip {

        [Header("Icons")]
        [SerializeField] private Sprite _selfIcon;
        [SerializeField] private Sprite _allianceIcon;
        [SerializeField] private Sprite _enemyIcon;
        [SerializeField] private Sprite _noneIcon;

        [Header("DepositIcons")]
        [SerializeField] private Sprite _foodGeneratorSprite;
        [SerializeField] private Sprite _woodGeneratorSprite;
        [SerializeField] private Sprite _ironGeneratorSprite;
        [SerializeField] private Sprite _stoneGeneratorSprite;
        [SerializeField] private Sprite _silverGeneratorSprite;
        [SerializeField] private Sprite _goldGeneratorSprite;

        [Header("Transform")]
        [SerializeField] private RectTransform _levelTransform;

        [Header("Content")]
        [SerializeField] private Text _level;
        [SerializeField] private Image _levelImage;
        [SerializeField] private Image _depsitImage;

        public override void SetContent(KingdomCellObjectRpc data, CellOwnerType cellOwnerType,
            AllianceHallInfoCropped allianceHallInfo) {
            // GeneratorKind is cast to the generator enum. A value that matches no case leaves the
            // image's current sprite unchanged.
            switch ((KingdomCellGeneratorType)data.GeneratorKind) {
                case KingdomCellGeneratorType.FoodGenerator:
                    _depsitImage.sprite = _foodGeneratorSprite;
                    break;
                case KingdomCellGeneratorType.WoodGenerator:
                    _depsitImage.sprite = _woodGeneratorSprite;
                    break;
                case KingdomCellGeneratorType.StoneGenerator:
                    _depsitImage.sprite = _stoneGeneratorSprite;
                    break;
                case KingdomCellGeneratorType.IronGenerator:
                    _depsitImage.sprite = _ironGeneratorSprite;
                    break;
                case KingdomCellGeneratorType.SilverGenerator:
                    _depsitImage.sprite = _silverGeneratorSprite;
                    break;
                case KingdomCellGeneratorType.GoldGenerator:
                    _depsitImage.sprite = _goldGeneratorSprite;
                    break;
                case KingdomCellGeneratorType.EmptyGenerator:
                    // An empty generator sets the sprite to null rather than keeping the previous
                    // one.
                    _depsitImage.sprite = null;
                    break;
            }

            // The level is shown as its plain ToString text, with no prefix.
            _level.text = data.ObjectLevel.ToString();

            switch (cellOwnerType) {
                case CellOwnerType.Self:
                    _levelImage.sprite = _selfIcon;
                    break;
                case CellOwnerType.Alliance:
                    _levelImage.sprite = _allianceIcon;
                    break;
                case CellOwnerType.Enemy:
                    _levelImage.sprite = _enemyIcon;
                    break;
                default:
                    // Owner types other than self, alliance and enemy get the neutral icon.
                    _levelImage.sprite = _noneIcon;
                    break;
            }
           
        }

        /// <summary>
        /// Only the level block moves, and only to topPosition; the tooltip's own transform and
        /// bottomPosition are left untouched.
        /// </summary>
        protected override void OnPosition(Vector2 topPosition, Vector2 bottomPosition) {
            _levelTransform.anchoredPosition = topPosition;
        }
    }
}
