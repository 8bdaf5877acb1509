/*
 * Fills the map tooltip for a city cell. It sets a display name chosen by object type and the
 * level number. It shows the alliance name and banner when the city belongs to an alliance, and
 * picks an icon by owner type. OnPosition places the whole tooltip at the bottom point it is
 * given.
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
    public class MapGUICellCityTooltip : MapGUICellTooltip {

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
            // Passive ruins flagged as NPC or as the player's NPC use the localized unnamed-ruins
            // title. Other ruins use GetName as a format string with CityName as its first
            // argument.
            if (data.ObjectType == (int)KingdomCellObjectType.PassiveRuins) {
                if (data.IsNpc || data.IsMyNpc) {
                    _name.text = ScriptLocalization.Get("UnnamedRuins_Title");
                } else {
                    _name.text = string.Format(data.GetName(), data.CityName);
                }
            } else {
                _name.text = data.CityName;
            }

            _level.text = data.ObjectLevel.ToString();

            // Both the alliance id and the alliance context must be present; an id without context
            // hides the alliance name and banner.
            bool haveAlliance = data.CityAllianceId != null && data.ContextAllianceInfoCropped != null;
            _allianceName.gameObject.SetActive(haveAlliance);
            _allianceBanner.gameObject.SetActive(haveAlliance);
            if (haveAlliance) {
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
                // Unlike the alliance hall tooltip, any other owner type falls back to the neutral
                // icon without looking at alliance data.
                default:
                    _levelImage.sprite = _noneIcon;
                    break;
            }
        }

        protected override void OnPosition(Vector2 topPosition, Vector2 bottomPosition) {
            (transform as RectTransform).anchoredPosition = bottomPosition;
        }
    }
}
