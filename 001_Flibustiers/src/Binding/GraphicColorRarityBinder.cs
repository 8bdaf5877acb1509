/*
 * Colours a Graphic by item rarity. Common maps to plain white, and every other known rarity maps
 * to its matching colour from UI. Awake falls back to a Graphic on the same object before passing
 * the getter to Init.
 */
using System;
using BelneVo.Flibustiers.Common.Api;
using static Flibustiers.Client.Assets.System.Core.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Binding {
    [BindTo(typeof(ItemRarityKind))]
    public class GraphicColorRarityBinder : ABinder {
        [SerializeField] private Graphic _widget;
        /// <summary>
        /// When ticked, a rarity value outside the listed cases leaves the colour unchanged instead
        /// of throwing.
        /// </summary>
        [SerializeField] private bool _enumOverflow;
        private Func<ItemRarityKind> _getter;

        protected override void Bind(bool init) {
            switch (_getter()) {
                case ItemRarityKind.Common: 
                    _widget.color = Color.white;
                    break;
                case ItemRarityKind.Simple:
                    _widget.color = UI.RaritySimple;
                    break;
                case ItemRarityKind.Usual:
                    _widget.color = UI.RarityUsual;
                    break;
                case ItemRarityKind.Unusual:
                    _widget.color = UI.RarityUnusual;
                    break;
                case ItemRarityKind.Rare:
                    _widget.color = UI.RarityRare;
                    break;
                case ItemRarityKind.Epic:
                    _widget.color = UI.RarityEpic;
                    break;
                case ItemRarityKind.Legendary:
                    _widget.color = UI.RarityLegendary;
                    break;
                default:
                    // Without _enumOverflow, an unlisted rarity value throws
                    // ArgumentOutOfRangeException from Bind.
                    if (!_enumOverflow) {
                        throw new ArgumentOutOfRangeException();
                    }
                    break;
            }
        }

        private void Awake() {
            if(_widget == null){
                _widget = GetComponent<Graphic>();
            }
            Init(ref _getter);
        }
    }
}
