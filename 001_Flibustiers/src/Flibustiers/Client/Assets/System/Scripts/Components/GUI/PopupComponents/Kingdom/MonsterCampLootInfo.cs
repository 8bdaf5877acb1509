/*
 * Lists the materials shown for the monster at a kingdom location as a bindable Collection, with a
 * hint popup for each item. Init only stores the location and rebinds. Loot re-reads the grid cell
 * and the monster descriptor on every get, so the list follows the cell's current kind and level.
 * SetupLoot is the per-item callback that fills each new widget.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
    public class MonsterCampLootInfo : APropertyBindableBehaviour, IMapObjectContent
    {
        [SerializeField]
        private GenericItemHint _hintPrefab;

        [Bindable]
        public Collection Loot
        {
            get
            {
                if (_location != null)
                {
                    var mapCell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
                    if (mapCell != null)
                    {
                        var unit = mapCell.Data;
                        if (unit != null)
                        {
                            var monsterDescriptor = Data.GetMonsterDescriptor(unit.MonsterKindId, unit.ObjectLevel);
                            // A missing location, cell, data or descriptor all yield
                            // Collection.Default.
                            return monsterDescriptor == null ? Collection.Default : new Collection(monsterDescriptor.MaterialsToShow);
                        }
                    }
                }
                return Collection.Default;
            }
        }

        private KingdomLocation _location;

        public void Init(KingdomLocation location, BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime)
        {
            _location = location;
            MakeBindReadyAndRebindAll();
        }

        public void SetupLoot(GameObject gObj, object data, bool isNew)
        {
            // Reused item objects are skipped, so each widget is initialised and its click handler
            // attached once.
            if (!isNew)
            {
                return;
            }

            var item = data.ToString();

            var widget = gObj.GetComponent<GenericItemWidget>();
            widget.Init(item);
            // Every click creates a new hint instance anchored to the widget.
            widget.Click += () =>
            {
                var hint = Instantiate(_hintPrefab);
                hint.Show(new ItemId(item), widget.transform, 1f);
            };
            widget.MakeBindReadyAndRebindAll();
        }
    }
}
