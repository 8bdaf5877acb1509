/*
 * Shows a popup for a ruin cell on the kingdom map. Show passes a KingdomLocation to UpdateState,
 * which looks up the cell, the ruin's level settings and its state, and builds a PeriodicTimer for
 * either the reinforcement refresh or the decline period. The bindable properties read those
 * fields, so they are rebound only after UpdateState has run. SetupLoot fills the loot item
 * widgets and lets clicks keep one name preview open at a time.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
    public class RuinsContent : MapObjectPopupContent
    {
        /// <summary>
        /// Upper bound on how many loot slots the Loot collection lists.
        /// </summary>
        [SerializeField] private int _lootLimit = 4;
        private RuinsChars _char;
        private PassiveRuinState _currentState;
        private GenericItemWidget _previewedWidget;
        private CompressedRuinsData _ruinsData;
        private PeriodicTimer _timerInfo;

        /// <summary>
        /// The cell name is used as a format string and receives the city name, or an empty string
        /// when the city name is "NPC".
        /// </summary>
        [Bindable]
        private string Title =>
            _cellObj == null
                ? string.Empty
                : string.Format(_cellObj.GetName(), _cellObj.CityName == "NPC" ? string.Empty : _cellObj.CityName);

        [Bindable]
        private string InstructionText => I2.Loc.ScriptLocalization.Ruins_Instruction;

        [Bindable]
        private long CurrentTime => _timerInfo == null ? 0 : _timerInfo.TimeLeft;

        [Bindable]
        private string TimeText => CurrentTime.ToTimeString(false);

        [Bindable]
        public float ProgressValue => _timerInfo == null ? 0 : _timerInfo.Progress;

        /// <summary>
        /// Loot is shown only while reinforcements are being generated and the level settings name
        /// a loot container.
        /// </summary>
        [Bindable]
        private bool ShowLoot => _currentState == PassiveRuinState.GeneratingReinforcements &&
                                 !BelneVo.Flibustiers.Common.Utils.StringUtil.IsNullOrEmpty(_char.ShowLootId);

        [Bindable(ReturnType = typeof(PassiveRuinState))]
        private Enum RuinsState => _currentState;

        [Bindable]
        public Collection Loot
        {
            get
            {
                // _char stays unset until UpdateState resolves a cell, so it is checked before use.
                var lootContainer = _char == null ? null : Game.Data.GetLootContainer(_char.ShowLootId);
                if (_cellObj == null || lootContainer == null)
                {
                    return Collection.Default;
                }

                // Takes the smaller of the slot count and _lootLimit: 6 slots with a limit of 4
                // lists the first 4 item ids, and 2 slots lists both.
                var count = lootContainer.Slots.Count < _lootLimit ? lootContainer.Slots.Count : _lootLimit;
                var items = new string[count];
                for (int i = 0; i < count; i++)
                {
                    items[i] = lootContainer.Slots[i].InventoryItemId;
                }

                return new Collection(items);
            }
        }

        protected override void Show(object data)
        {
            if (!(data is KingdomLocation))
            {
                return;
            }

            // _location is set before UpdateState because UpdateState resolves the cell from it,
            // and the rebind has to read the state that UpdateState produces.
            _location = (KingdomLocation) data;
            UpdateState();
            MakeBindReadyAndRebindAll();
            base.Show(data);
        }

        protected override string GetTitle()
        {
            return Title;
        }

        /// <summary>
        /// Resolves the cell at _location and rebuilds the timer; returns early, leaving the
        /// previous _char, state and timer when the cell is missing, and clearing state and timer
        /// when its ruin data is missing.
        /// </summary>
        protected override void UpdateState()
        {
            _cellObj = null;
            MapCell cell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            if (cell != null)
            {
                _cellObj = cell.Data;
            }

            if (_cellObj == null)
            {
                return;
            }

            _char = Game.Data.GetRuinCharsByLevel(_cellObj.ObjectLevel);
            _ruinsData = _cellObj.RuinsData;
            if (_ruinsData == null)
            {
                _currentState = default(PassiveRuinState);
                _timerInfo = null;
                return;
            }

            // The stored integer is cast to PassiveRuinState; GeneratingReinforcements times the
            // army refresh, and every other state times the decline.
            _currentState = (PassiveRuinState) _ruinsData.PassiveRuinState;
            _timerInfo = new PeriodicTimer();
            if (_currentState == PassiveRuinState.GeneratingReinforcements)
            {
                _timerInfo.StartTime = _ruinsData.LastArmyRefresh;
                // Level settings are in minutes and the timer works in seconds, so 30 minutes
                // becomes 1800.
                _timerInfo.Duration = _char.RefreshInMinutes * 60;
            }
            else
            {
                _timerInfo.StartTime = _ruinsData.DeclineStartedAt;
                _timerInfo.Duration = _char.DeclineInMinutes * 60;
            }

            base.UpdateState();
        }

        public void SetupLoot(GameObject gObj, object data, bool isNew)
        {
            // Only newly created widgets are initialized, so a reused widget does not get a second
            // Click handler.
            if (!isNew)
            {
                return;
            }

            var inv = data.ToString();
            var widget = gObj.GetComponent<GenericItemWidget>();
            widget.Init(inv);
            widget.MakeBindReadyAndRebindAll();
            // The previously clicked widget first takes this widget's current flag, and then this
            // widget toggles. Opening a closed widget therefore closes the last one, and clicking
            // the same widget again toggles it.
            widget.Click += () =>
            {
                if (_previewedWidget != null)
                {
                    _previewedWidget.IsNamePreviewOpened = widget.IsNamePreviewOpened;
                }

                widget.IsNamePreviewOpened = !widget.IsNamePreviewOpened;
                _previewedWidget = widget;
            };
        }
    }

    /// <summary>
    /// Repeating countdown whose cycle restarts every Duration seconds after StartTime, which is
    /// read as LocalTicks.
    /// </summary>
    public class PeriodicTimer
    {
        public PeriodicTimer()
        {
            StartTime = 0;
            Duration = 0;
        }

        public PeriodicTimer(long startTime, long duration)
        {
            StartTime = startTime;
            Duration = duration;
        }

        public long StartTime { get; set; }

        public long Duration { get; set; }

        public long TimeLeft
        {
            get
            {
                // A zero duration, as the parameterless constructor leaves it, returns 0 instead
                // of reaching the modulo below.
                if (Duration == 0)
                {
                    return 0;
                }

                var passedTime = Game.TimeSource.Now.Subtract(new LocalTicks(StartTime)).TotalSeconds;
                // Elapsed seconds wrap by Duration: with Duration 600 and 1500 seconds elapsed,
                // 1500 % 600 = 300, so 300 seconds are left in this cycle.
                return Duration - passedTime % Duration;
            }
        }

        /// <summary>
        /// Fraction of the current cycle already passed: 300 of 600 seconds left gives 0.5.
        /// </summary>
        public float Progress =>
            Duration == 0
                ? 0
                : (Duration - TimeLeft) / (float) Duration;
    }
}
