/*
 * Fills the map tooltip for an alliance hall cell. The title comes from the hall info argument,
 * and the level text is emptied and hidden. The alliance name and banner appear only when the cell
 * carries alliance context. The owner type picks the icon sprite, and OnPosition pins the whole
 * tooltip to the bottom point it is given.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Map.View.GUI {
    public class MapGUICellAllianceHallTooltip : MapGUICellTooltip {

        [Header("Icons")]
        [SerializeField] private Sprite _selfIcon;
        [SerializeField] private Sprite _allianceIcon;
        [SerializeField] private Sprite _enemyIcon;
        [SerializeField] private Sprite _noneIcon;

        [Header("Transfrom")]
        [SerializeField] private RectTransform _levelTransform;
        [SerializeField] private RectTransform _nameTransform;

        [Header("Content")]
        [SerializeField] private Text _level;
        [SerializeField] private Text _name;
        [SerializeField] private Image _levelImage;

        [Header("Alliance")]
        [SerializeField] private Text _allianceName;
        [SerializeField] private GenericAllianceBannerWidget _allianceBanner;

        public override void SetContent(KingdomCellObjectRpc data, CellOwnerType cellOwnerType, AllianceHallInfoCropped allianceHallInfo) {
            _name.text = allianceHallInfo.GetLocalizedName();
            _level.text = string.Empty;
            _level.gameObject.SetActive(false);
            // The level container stays visible only when alliance context exists, even though its
            // text was just cleared.
            _levelTransform.gameObject.SetActive(data.ContextAllianceInfoCropped != null);
            bool isAlliance = data.ContextAllianceInfoCropped != null;
            _allianceName.gameObject.SetActive(isAlliance);
            _allianceBanner.gameObject.SetActive(isAlliance);
            if (isAlliance) {
                _allianceName.text = data.ContextAllianceInfoCropped.GetNameWithTag();
                _allianceBanner.Banner = data.ContextAllianceInfoCropped.AllianceBanner;
            }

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
                    // For any other owner type, the alliance context decides. The player's own
                    // alliance gets the self icon, any other alliance gets the enemy icon, and no
                    // context gets the neutral icon.
                    if(isAlliance) {
                        _levelImage.sprite = data.ContextAllianceInfoCropped.IsMyAlliance() ? _selfIcon : _enemyIcon;
                    } else {
                        _levelImage.sprite = _noneIcon;
                    }
                    break;
            }

        }


        /// <summary>
        /// The cast needs a RectTransform on this object; with a plain Transform it yields null and
        /// the assignment throws.
        /// </summary>
        protected override void OnPosition(Vector2 topPosition, Vector2 bottomPosition) {
            (transform as RectTransform).anchoredPosition = bottomPosition;
        }
    }
}
