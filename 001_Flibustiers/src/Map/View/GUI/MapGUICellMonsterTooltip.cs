/*
 * Fills the map tooltip for a monster cell with the monster's name from the cell data and its
 * level as text. It does not use the owner type or alliance hall arguments.
 */
using System;
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using Map.Objects;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Type = System.Type;

namespace Map.View.GUI {
    
    public class MapGUICellMonsterTooltip : MapGUICellTooltip {

        [Header("Transform")]
        [SerializeField] private RectTransform _nameTransform;

        [Header("Content")]
        [SerializeField] private Text _level;
        [SerializeField] private Text _name;

        public override void SetContent(KingdomCellObjectRpc data, CellOwnerType cellOwnerType, AllianceHallInfoCropped allianceHallInfo) {
            var hpImage = (float)data.MonsterHealth / Flibustiers.Client.Assets.System.Core.Game.Data.GetMonsterDescriptor(data.MonsterKindId, data.ObjectLevel).Health;
            hpImage = Mathf.Clamp(hpImage, 0.001f, float.MaxValue);

            _name.text = data.GetName();
            _level.text = data.ObjectLevel.ToString();
        }

        /// <summary>
        /// Places the whole tooltip at the bottom point, as the city tooltip does; the cast
        /// requires a RectTransform on this object.
        /// </summary>
        protected override void OnPosition(Vector2 topPosition, Vector2 bottomPosition) {
            (transform as RectTransform).anchoredPosition = bottomPosition;
        }
    }
}
