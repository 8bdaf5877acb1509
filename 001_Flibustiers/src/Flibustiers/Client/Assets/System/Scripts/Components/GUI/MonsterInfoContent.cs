/*
 * Popup describing the monster on one kingdom map cell: its name, level, health, description and
 * loot. Show stores the cell location and subscribes to grid cell changes for the popup's
 * lifetime. Each change to that cell runs UpdateState, which looks up the monster descriptor by
 * the cell object's kind and level and rebinds every bound property. The properties fall back to
 * empty text, zero or the default collection while no descriptor is known. SetupLoot fills each
 * loot widget and links the widgets so one name preview is open at a time.
 */
using Binding;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using DG.Tweening;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class MonsterInfoContent : MapObjectPopupContent
    {
        private MonsterDescriptor _monsterDescriptor;
        private GenericItemWidget _previewedWidget;

        [Bindable]
        public string NameText => _monsterDescriptor == null
            ? string.Empty : _monsterDescriptor.GetName();

        [Bindable]
        public string LevelText => _monsterDescriptor == null
            ? string.Empty : _monsterDescriptor.Level.ToString();

        /// <summary>
        /// Current health as a fraction of the descriptor's maximum; for example 30 remaining out
        /// of 120 gives 0.25, which HealthText formats as a percentage.
        /// </summary>
        [Bindable]
        public float HealthBarValue => _monsterDescriptor == null || _cellObj == null
            ? 0f : (float)_cellObj.MonsterHealth / _monsterDescriptor.Health;

        [Bindable]
        public string HealthText => HealthBarValue.ToPersentString();

        [Bindable]
        public string DescriptionText => _monsterDescriptor == null
            ? string.Empty : _monsterDescriptor.GetDescription();

        [Bindable]
        public Binding.Collection Loot
        {
            get
            {
                if (_monsterDescriptor == null || _monsterDescriptor.MaterialsToShow == null)
                    return Binding.Collection.Default;

                return new Binding.Collection(_monsterDescriptor.MaterialsToShow);
            }
        }

        protected override void Show(object data)
        {
            // Any argument other than a KingdomLocation leaves the popup unshown, because
            // base.Show is never reached.
            if (!(data is KingdomLocation))
                return;
            _location = (KingdomLocation)data;
            // The subscription lives for LifetimeDefinition.Lifetime, so cell updates keep
            // refreshing the popup while it is shown.
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellChanged(LifetimeDefinition.Lifetime, OnCellObjectChanged);
            UpdateState();
            base.Show(data);
        }
        
        private void OnCellObjectChanged(Point cell)
        {
            // The grid reports changes to every cell, so updates for other cells are ignored.
            if (cell == _location)
                UpdateState();
        }

        protected override void UpdateState()
        {
            base.UpdateState();

            // The descriptor depends on both monster kind and level, so it is looked up again
            // after each cell update.
            if (_cellObj != null)
                _monsterDescriptor = Game.Data.GetMonsterDescriptor(_cellObj.MonsterKindId, _cellObj.ObjectLevel);
            RebindAll();
        }

        public void SetupLoot(GameObject gObj, object data, bool isNew)
        {
            // Recycled widgets already carry their setup and click handler, so only newly created
            // ones are initialised.
            if (!isNew)
                return;
            var item = data.ToString();
            GenericItemWidget widget = gObj.GetComponent<GenericItemWidget>();
            widget.Init(item);
            widget.MakeBindReadyAndRebindAll();
            // The previously previewed widget takes the clicked widget's old state before that
            // state flips. If A is open and B is clicked, A closes and B opens. Clicking A again
            // sets A to its own state and then flips it closed.
            widget.Click = () =>
            {
                if (_previewedWidget != null) _previewedWidget.IsNamePreviewOpened = widget.IsNamePreviewOpened;
                widget.IsNamePreviewOpened = !widget.IsNamePreviewOpened;
                _previewedWidget = widget;
            };
        }
    }
}
