/*
 * List item showing one of the player's marches at a map location: the place's name, icon, level
 * and coordinates, the troop count and, while gathering, how much has been gathered out of a cap.
 * Init stores the march and starts two independent requests, one for the cell object and one for
 * the cell info. State is rebuilt when the cell info arrives, and again when the cell object lands
 * after it. Rebuilding reads the location's resource storage and, for the player's own march, the
 * army state, from which the gathering cap is computed.
 */
using System;
using System.Linq;
using UnityEngine;
using I2.Loc;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Shared;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class StaffGarrisonItem : Binding.APropertyBindableBehaviour
    {
        [SerializeField] private TimerWidget _timer;

        private KingdomCellObjectRpc _cell;
        private ulong _troopsQuantity;
        private ResourceInfo _resourceInfo;
        private ulong _maxValue;
        private MarchMiningCharacteristics _marchMiningCharacteristics;
        private KingdomCellInfo _cellInfo;
        private KingdomLocation _location;

        public MarchInfo March { get; private set; }

        /// <summary>
        /// The setter raises TroopsQuantity because that is the bound text built from this count.
        /// </summary>
        public ulong UnitsQuantity
        {
            get => _troopsQuantity;
            set
            {
                _troopsQuantity = value;
                RaisePropertyChanged("TroopsQuantity");
            }
        }

        [Binding.Bindable] public string LocationType => _cell == null ? string.Empty : _cell.GetName();

        [Binding.Bindable] public string InfoText => ScriptLocalization.ResourceLocationYielding;

        /// <summary>
        /// March is set only in Init, so this binding needs Init to have run first.
        /// </summary>
        [Binding.Bindable] public string LocationCoordinates => March.DestinationLocation.ToTagString();

        [Binding.Bindable]
        public string TroopsQuantity => string.Format(ScriptLocalization.TroopsQuantity, _troopsQuantity.ToCommaString());

        [Binding.Bindable]
        private AsyncSprite LocationImage
        {
            get
            {
                // Reinforcing marches that have user info show the destination owner's avatar
                // instead of the cell icon.
                if (March != null && March.MarchState == (int)MarchState.Reinforcing && March.DestinationInfo != null && March.DestinationInfo.UserInfo != null)
                {
                    return IconPreloader.LoadAvatar(March.DestinationInfo.UserInfo, false);
                }

                return _cell == null ? null : _cell.GetIcon();
            }
        }

        [Binding.Bindable] public string MapObjectLevel => _cell == null ? string.Empty : _cell.ObjectLevel.ToString();

        [Binding.Bindable]
        public string GatheringProgressText
        {
            get
            {
                if (_resourceInfo == null)
                {
                    return string.Empty;
                }

                var marchInfo = Game.State.MapManager.Context.UserMarches.GetMarchInfoAt(_location);
                if (marchInfo == null)
                {
                    return string.Empty;
                }

                var timerInfo = marchInfo.TimerInfo;
                // Delta is negated into a per-second rate, so gathering shows up as a negative
                // Delta. For example, Delta -2 over 100 s gives 200, which is capped by _maxValue:
                // with a cap of 150 the text reads 150 / 150.
                double gatheringRate = -_resourceInfo.Delta;
                long elapsedSeconds = Game.TimeSource.Now.Subtract(new LocalTicks(timerInfo.StartTime)).TotalSeconds;
                ulong gathered = (ulong)(elapsedSeconds * gatheringRate);
                gathered = Math.Min(gathered, _maxValue);
                return string.Format("{0} / {1}", gathered.ToResourceString(false), _maxValue.ToResourceString(false));
            }
        }

        [Binding.Bindable(ReturnType = typeof(KingdomCellObjectType))]
        public Enum CellObjectType => (KingdomCellObjectType)(_cell != null ? _cell.ObjectType : 0);

        public void Init(MarchInfo item)
        {
            March = item;
            Game.State.MapManager.Context.CurrentKingdom.Request.RequestCell(March.DestinationLocation).Then(OnCellObjectRefreshed);

            if (March.MarchState == (int)MarchState.Gathering)
            {
                // Only gathering marches run the timer widget.
                _timer.Initialize(March.TimerInfo.Id);
            }

            _location = item.DestinationLocation;
            // Either request finishing rebinds the item. UpdateState always runs here, while
            // OnCellObjectRefreshed runs it only when the cell info is already present.
            Game.Rpc.GetKingdomCellInfo(_location).Then(info =>
            {
                _cellInfo = info;
                UpdateState();
                RebindAll();
            });

            MakeBindReadyAndRebindAll();
        }

        private void OnCellObjectRefreshed(KingdomCellObjectRpc loadedCell)
        {
            _cell = loadedCell;
            // The cell info is needed first; if it arrives later, its own callback runs
            // UpdateState.
            if (_cellInfo != null)
            {
                UpdateState();
            }

            RebindAll();
        }

        public void OpenDetailInfo()
        {
            Game.UI.GetTab(WindowId.MarchInfo).Open(March);
        }

        public void GoToLocation()
        {
            if (March.DestinationLocation != null)
            {
                March.DestinationLocation.Open();
            }
        }

        private void UpdateState()
        {
            // Cleared first so that a missing map cell or empty storage leaves no earlier resource
            // behind.
            _resourceInfo = null;

            var mapCell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get((Point)_location);
            // Returns without requesting info when the grid has not loaded this cell.
            if (mapCell == null)
            {
                return;
            }

            Game.State.MapManager.Context.CurrentKingdom.Info.Request(Game.Lifetime, (Point)_location, info =>
            {
                if (info != null && info.ResourceStorage != null)
                {
                    // Takes the first resource with any delta or amount, or null if all are zero.
                    _resourceInfo = info.ResourceStorage.Resources.FirstOrDefault(r => r.Delta != 0d || r.Amount != 0);

                    // The army state, and with it the cap, is fetched only when the cell's march
                    // belongs to the player; otherwise _maxValue keeps its previous value, which
                    // starts at 0.
                    if (_cell != null && _cell.MarchId != null && Game.State.IsPlayer(_cell.MarchId.UserId))
                    {
                        Game.Rpc.GetArmyStateInMarch(_cell.MarchId).Then(result =>
                        {
                            if (result.Result.Result)
                            {
                                // The hero counts only when the hero is out on this very march.
                                bool heroInMarch = Game.State.Hero.InMarch && Game.State.Hero.HeroInfo.InMarch.Id.Equals(_cell.MarchId.Id);
                                _marchMiningCharacteristics = ArmyGatheringStatsCalculator.GetMarchMiningCharacteristics(
                                    Game.State.BoostsBag, heroInMarch, result.ArmyState, Game.Data, null);
                            }

                            CalculateMaxValue();
                            RebindAll();
                        });
                    }
                }
                else
                {
                    _resourceInfo = null;
                }

                RebindAll();
            });

            RebindAll();
        }

        private void CalculateMaxValue()
        {
            // Nothing changes when the location has no user march or no resource has been found
            // yet.
            if (Game.State.MapManager.Context.UserMarches.GetMarchInfoAt(_location) == null)
            {
                return;
            }

            if (_resourceInfo == null)
            {
                return;
            }

            var timerInfo = Game.State.MapManager.Context.UserMarches.GetMarchInfoAt(_location).TimerInfo;
            double gatheringRate = -_resourceInfo.Delta;
            long elapsedSeconds = Game.TimeSource.Now.Subtract(new LocalTicks(timerInfo.StartTime)).TotalSeconds;
            // Elapsed time is at least one second here.
            elapsedSeconds = (long)Mathf.Clamp(elapsedSeconds, 1f, float.MaxValue);
            ulong gathered = (ulong)(elapsedSeconds * gatheringRate);

            // A gold generator uses the gold capacity; without the cell or its mining stats the
            // cap is 0.
            _maxValue = _cell == null || _marchMiningCharacteristics == null
                ? 0
                : _cell.GeneratorKind == (int)KingdomCellGeneratorType.GoldGenerator
                    ? _marchMiningCharacteristics.GoldCapacity
                    : _marchMiningCharacteristics.Capacity;

            // The cap is further limited to what the storage held plus what has been gathered.
            // With capacity 1000, Amount 300, rate 2 and 100 s elapsed, gathered is 200 and the
            // cap becomes min(1000, 500) = 500.
            if (_cellInfo != null && _cellInfo.ResourceStorage != null && _cellInfo.ResourceStorage.Resources[0] != null)
            {
                _maxValue = (ulong)Mathf.Clamp(_maxValue, 0f, _cellInfo.ResourceStorage.Resources[0].Amount + gathered);
            }
        }
    }
}
