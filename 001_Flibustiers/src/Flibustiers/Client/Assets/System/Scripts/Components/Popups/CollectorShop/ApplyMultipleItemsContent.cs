/*
 * Shows a popup that previews and then applies several inventory cards of one item at once. Show
 * receives a Data value with the item, an optional timer and the owned count. It picks a Kind from
 * the item kind, sets up the item widget and the slider range, and rebinds the view. Each slider
 * move updates _countSelected and rebinds, so every bindable preview property recomputes from live
 * game state plus the selected amount. Apply sends one multiple-use RPC chosen by Kind. Success
 * closes the popup and failure shows the server's error; the popup also closes itself when its
 * timer finishes.
 */
using System;
using System.Linq;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


using Flibustiers.Client.Assets.System.Core.Timers;

namespace Flibustiers.Client.Assets.System.Scripts.Components.Popups.CollectorShop
{

    /// <summary>
    /// Most bindable properties read _data, so they are only valid after Show has stored it and
    /// rebinding has run.
    /// </summary>
    public class ApplyMultipleItemsContent : PopupContent
    {
        [SerializeField] private GenericItemWidget _itemWidget;
        [SerializeField] private IncreasableSlider _slider;

        /// <summary>
        /// Set in Show and read by nearly every preview property and both apply paths.
        /// </summary>
        private Data _data;
        private Kind _shopKind;
        /// <summary>
        /// Mirrors the slider value as a whole number of cards.
        /// </summary>
        private int _countSelected;
        private int _minCount;
        /// <summary>
        /// Starts as the owned count; InitForTimer lowers it to the cards needed to finish the
        /// timer.
        /// </summary>
        private int _maxCount;
        /// <summary>
        /// Stays null unless Data carries a timer id, so timer-only properties assume the timer
        /// layout is the one shown.
        /// </summary>
        private TimerInfo _timerInfo;
        /// <summary>
        /// Seconds still left on the timer after any free VIP decrement.
        /// </summary>
        private long _neededTimerTime;
        /// <summary>
        /// Full timer duration, the denominator of ExpectedTimerProgress.
        /// </summary>
        private long _overallTimerTime;

        /// <summary>
        /// The selected Kind is exposed as Enum, and ReturnType tells the binding system the
        /// concrete enum type.
        /// </summary>
        [Binding.Bindable(ReturnType = typeof(Kind))]
        private Enum ShopItemsKind
        {
            get => _shopKind;
        }

        [Binding.Bindable] private string SelectedCount => _countSelected.ToCommaString();
        [Binding.Bindable] private string MinCount => _minCount.ToString();
        [Binding.Bindable] private string MaxCount => _maxCount.ToCommaString();
        /// <summary>
        /// Total amount added, for example Number 1000 with 3 cards selected gives 3,000.
        /// </summary>
        [Binding.Bindable] private string TotalResourcesToAdd => (_data.itemId.Number * (ulong)_countSelected).ToCommaString();
        [Binding.Bindable] private AsyncSprite ResourceIcon => IconPreloader.LoadIcon(_data.itemId);

        // timers
        [Binding.Bindable]
        private string TimerKindName
        {
            get
            {
                // An item with no timer has no timer label.
                if (_data.timerId == null)
                {
                    return string.Empty;
                }
                // For a city timer, a missing cell gives an empty label and a cell under
                // deconstruction gets the deconstruction text; every other case uses the timer
                // kind's own localized name.
                if (_timerInfo.TimerKind == TimerKind.BuildTimer)
                {
                    if (Game.State.City.GetCellWithTimer(_timerInfo.Id) is var c && c == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        if (c.State == BuildingCellState.Deconstruction)
                        {
                            return I2.Loc.ScriptLocalization.BuildingDeconstruction;
                        }
                    }
                }
                return _timerInfo.TimerKind.GetLocalizedName();
            }
        }

        [Binding.Bindable]
        private string TimerTimeString
        {
            get
            {
                if (_timerInfo == null)
                {
                    return string.Empty;
                }
                // Remaining seconds at the game clock's current time, formatted as a timer string.
                return TimeSpan.FromSeconds(_timerInfo.SecondsToFinish(Game.TimeSource.Now)).ToTimerStr(true);
            }
        }

        [Binding.Bindable]
        private float CurrentTimerProgress => (float)_timerInfo.Progress();

        [Binding.Bindable]
        private float ExpectedTimerProgress
        {
            get
            {
                // Adds the share of the whole timer that the selected cards would cover: progress
                // 0.5, 2 cards of 600 s and overall 6000 s give 0.5 + 1200/6000 = 0.7.
                double k = _timerInfo.Progress();
                return (float)(k + (_countSelected * (int)_data.itemId.Number) / (float)_overallTimerTime);
            }
        }

        // Boosts

        [Binding.Bindable]
        private bool HasActiveBoost => Game.State.Boosters.GetActiveBooster(Game.Data.GetBooster(Game.Data.GetBooster(_data.itemId.CroppedId).Id).Value.Kind) is var b && b != null;

        [Binding.Bindable]
        private float BoosterProgress
        {
            get
            {
                // A full bar means using every owned card. With 100 s left on the active booster,
                // 3600 s per card and 2 of 5 selected, cur = 7300 and over = 18100, about 0.40.
                ulong cur = CurrentBoosterTime + Game.Data.GetBooster(_data.itemId.CroppedId).Seconds * (ulong)_countSelected;
                ulong over = CurrentBoosterTime + Game.Data.GetBooster(_data.itemId.CroppedId).Seconds * (ulong)_data.count;
                return (float)cur / over;
            }
        }

        [Binding.Bindable]
        private string BoosterTimeText => (CurrentBoosterTime + Game.Data.GetBooster(_data.itemId.CroppedId).Seconds * (ulong)_countSelected).ToTimeString();

        /// <summary>
        /// Seconds left on the active booster of the same kind, or 0 when there is no active
        /// booster or its timer is not found.
        /// </summary>
        private ulong CurrentBoosterTime
        {
            get
            {
                var ab = Game.State.Boosters.GetActiveBooster(Game.Data.GetBooster(Game.Data.GetBooster(_data.itemId.CroppedId).Id).Value.Kind);
                ulong sec = 0ul;
                if (ab != null)
                {
                    var ti = Game.Timers.GetTimerInfo(ab.TimerId);
                    if (ti != null)
                    {
                        sec = ti.SecondsToFinish();
                    }
                }
                return sec;
            }
        }

        // Xp
        [Binding.Bindable] private string XpCurrentLevel => ExpectedEXP.GetLevelByXP().ToString();

        [Binding.Bindable] private string XpNextLevel => (ExpectedEXP.GetLevelByXP() + 1).ToString();

        /// <summary>
        /// Level, points and progress all derive from ExpectedEXP, so the XP bar shows the state
        /// after applying rather than the current one.
        /// </summary>
        [Binding.Bindable]
        private string XpPoints => $"{ExpectedLevel.GetXpOnLevel(ExpectedEXP).ToCommaString()}/{ExpectedLevel.GetXpToNextLevel().ToCommaString()}";

        [Binding.Bindable]
        private float XpProgress => ExpectedLevel.GetXpOnLevel(ExpectedEXP) / (float)ExpectedLevel.GetXpToNextLevel();

        private ulong ExpectedEXP
        {
            get
            {
                // Current XP plus the XP per card times the selected count.
                var current = Game.State.Inventory.XP.Count;
                var add = _data.itemId.Number * (ulong)_countSelected;
                return current + add;
            }
        }

        private uint ExpectedLevel => (uint)ExpectedEXP.GetLevelByXP();


        // Energy
        [Binding.Bindable]
        private string EnergyPoints => $"{ExpectedEnergy.ToCommaString()}/{Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue).ToCommaString()}";

        /// <summary>
        /// Ratio of expected energy to the hero energy limit from the boosts bag.
        /// </summary>
        [Binding.Bindable]
        private float EnergyProgress => (float)ExpectedEnergy / Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue);

        private float ExpectedEnergy
        {
            get
            {
                var current = Game.State.Inventory.Energy.Count;
                var add = _data.itemId.Number * (ulong)_countSelected;
                return (ulong)((long)current + (long)add);
            }
        }

        // Vip
        [Binding.Bindable] private bool VipTimerIsActive => Game.State.VipStatusManager.VipStatusIsActive;

        [Binding.Bindable]
        private string VipStatusTimer
        {
            get
            {
                // An inactive VIP status shows only the inactive label; an active one shows the
                // time left on its timer.
                if (VipTimerIsActive == false)
                {
                    return I2.Loc.ScriptLocalization.Inactive;
                }

                var nowTimeSec = Game.State.VipStatusManager.GetState().VipTimer.ToTimeSpan().TotalSeconds;
                return $"{I2.Loc.ScriptLocalization.Active}: {TimeSpan.FromSeconds(nowTimeSec).ToTimerStr(true)}";
            }
        }

        /// <summary>
        /// Fraction of owned cards selected, for example 3 of 6 gives 0.5.
        /// </summary>
        [Binding.Bindable]
        private float ExpectedVipTimerProgress => _countSelected / (float)_data.count;

        /// <summary>
        /// Number is read as seconds per card: 3600 with 2 cards selected shows 7200 seconds.
        /// </summary>
        [Binding.Bindable]
        private string VipTimeText => TimeSpan.FromSeconds((long)_data.itemId.Number * _countSelected).ToTimeString(false);

        [Binding.Bindable] private string VipCurrentLevel => ExpectedVipLevel.ToString();

        /// <summary>
        /// The next level is capped at the maximum VIP level, so at the top both labels can show
        /// the same level.
        /// </summary>
        [Binding.Bindable] private string VipNextLevel => Math.Min(Game.Data.GetMaxVipLevel(), ExpectedVipLevel + 1).ToString();


        /// <summary>
        /// The denominator is the point threshold of the next level, capped at the maximum level
        /// like VipNextLevel.
        /// </summary>
        [Binding.Bindable]
        private string VipPoints => $"{ExpectedVipPoints.ToCommaString()}/{Game.Data.GetVipDescriptorByLevel((uint)Math.Min(Game.Data.GetMaxVipLevel(), ExpectedVipLevel + 1)).Points.ToCommaString()}";

        [Binding.Bindable]
        private float VipPointsProgress => ExpectedVipPoints / (float)Game.Data.GetVipDescriptorByLevel((uint)Math.Min(Game.Data.GetMaxVipLevel(), ExpectedVipLevel + 1)).Points;


        private ulong ExpectedVipPoints
        {
            get
            {
                // Current VIP points plus the points per card times the selected count.
                var current = Game.State.VipStatusManager.VipPoints;
                var add = _data.itemId.Number * (ulong)_countSelected;
                return current + add;
            }
        }

        /// <summary>
        /// Walks descriptors from the highest level down and takes the first whose threshold is
        /// strictly below the expected points; with thresholds 0, 100 and 500 for levels 1 to 3,
        /// 300 points give level 2.
        /// </summary>
        private int ExpectedVipLevel => (int)Game.Data.GetVipDescriptors().OrderByDescending(d => d.Level)
                                                                     .First(d => ExpectedVipPoints > d.Points)
                                                                     .Level;

        // slider
        [Binding.Bindable] private bool CanIncrease => _slider.value < _maxCount;
        [Binding.Bindable] private bool CanDecrease => _slider.value > _minCount;

        protected override void Show(object data)
        {
            base.Show(data);

            // Non-Data arguments leave the previously stored _data in place.
            if (data is Data)
            {
                _data = (Data) data;
            }

            // Kind has to be known before the first rebind, because bindings and Apply depend on
            // it.
            UpdateShopKind();


            // The widget only displays the item and its owned count; its buy and apply controls
            // are turned off because applying goes through this popup.
            _itemWidget.Init(_data.itemId, false, true);
            _itemWidget.SetCount((ulong)_data.count);
            _itemWidget.BuyVisible = false;
            _itemWidget.AutoApply = false;
            _itemWidget.SetBuyApplyVisible(false);
            _itemWidget.SetCanApply(false);

            // The default range is 1 to the owned count, with everything selected.
            _minCount = 1;
            _maxCount = _data.count;
            _countSelected = _maxCount;

            // Runs before the slider setup because it can lower _maxCount and _countSelected.
            InitForTimer();

            // When only one card can be chosen, the slider runs from 0 to 1 with its handle at 1.
            _slider.minValue = _minCount == _maxCount ? 0 : _minCount;
            _slider.maxValue = _maxCount;
            _slider.value = _maxCount;

            // Rebinds only after all fields and the slider are set, so no preview sees
            // half-initialised state.
            MakeBindReadyAndRebindAll();
        }

        private void InitForTimer()
        {
            if (_data.timerId == null)
            {
                return;
            }

            // Captures the timer state at open time; the preview range is not recomputed as the
            // timer runs.
            _timerInfo = Game.Timers.GetTimerInfo(_data.timerId);
            _overallTimerTime = (long)_timerInfo.OverallTime();
            _neededTimerTime = (long)_timerInfo.SecondsToFinish(Game.TimeSource.Now);

            // For timers that allow a free finish, an active VIP status subtracts the free
            // decrement first, clamped so the needed time never goes below zero.
            if (_timerInfo.CanFinishTimerForFree() && Game.State.VipStatusManager.VipStatusIsActive)
            {
                _neededTimerTime -= (long) Game.State.BoostsBag.GetCurrentValue(BoostKind.FreeTimerValue);
                _neededTimerTime = (long)Mathf.Clamp(_neededTimerTime, 0f, float.MaxValue);
            }

            ulong addOnce = _data.itemId.Number;
            // For example, 3500 s needed and 600 s per card: the integer division gives 5, plus
            // one gives 6, then the result is capped at the owned count.
            int maxNeeded = (int)Mathf.Ceil(_neededTimerTime / (long)addOnce) + 1;
            _maxCount = Mathf.Min(maxNeeded, _data.count);
            _countSelected = _maxCount;

            // The listener is tied to Game.Lifetime, and OnTimerChanged filters out events from
            // other timers.
            Game.Timers.ListenTimerChange(Game.Lifetime, OnTimerChanged);
        }

        private void OnTimerChanged(TimerId id, TimerManager.TimerAction timerAction)
        {
            if (_timerInfo == null || _timerInfo.Id.Equals(id) == false)
            {
                return;
            }

            // Once its timer finishes there is nothing left to speed up, so the popup closes.
            if (timerAction == TimerManager.TimerAction.Finished)
            {
                CloseSelf();
            }
        }

        private void UpdateShopKind()
        {
            // Every resource item and any unlisted kind map to ResourceCard, which uses the
            // generic apply path.
            switch (_data.itemId.Kind)
            {
                case ItemKind.Crop:
                case ItemKind.Fish:
                case ItemKind.WoodenStuff:
                case ItemKind.Brick:
                case ItemKind.Diamond:
                case ItemKind.Ruby:
                    {
                        _shopKind = Kind.ResourceCard;
                        break;
                    }
                case ItemKind.CardTimeBoost:
                    {
                        _shopKind = Kind.TimeBooster;
                        break;
                    }
                case ItemKind.Booster:
                    {
                        _shopKind = Kind.Booster;
                        break;
                    }
                case ItemKind.Energy:
                    {
                        _shopKind = Kind.HeroEnergy;
                        break;
                    }
                case ItemKind.VipPoints:
                    {
                        _shopKind = Kind.VipPoints;
                        break;
                    }
                case ItemKind.VipTime:
                    {
                        _shopKind = Kind.VipTime;
                        break;
                    }
                case ItemKind.XP:
                    {
                        _shopKind = Kind.Exp;
                        break;
                    }
                default:
                    {
                        _shopKind = Kind.ResourceCard;
                        break;
                    }
            }
        }


        #region Buttons

        public void OnSliderValueChanged(float value)
        {
            // Truncates the slider's float to a card count; RebindAll then refreshes every
            // preview.
            _countSelected = (int)value;
            RebindAll();
        }

        public void Apply()
        {
            // Timer boosters go through their own RPC with the timer id; every other kind uses
            // ApplyCards.
            switch (_shopKind)
            {
                case Kind.TimeBooster:
                    {
                        ApplyTimeBoost();
                        break;
                    }
                case Kind.Booster:
                    {
                        // For boosters, ApplyCards runs inside the callback of the CanApplayBoost
                        // check, and only when the check allows it.
                        Game.State.Boosters.CanApplayBoost(_data.itemId, (canApply) => 
                        {
                            if (canApply)
                            {
                                ApplyCards();
                            }
                        });
                        break;
                    }
                default:
                    {
                        ApplyCards();
                        break;
                    }
            }
        }

        private void ApplyTimeBoost()
        {
            // Without a timer there is nothing to boost, so no request is sent.
            if (_timerInfo == null)
            {
                return;
            }

            // One request covers all selected cards against this popup's timer.
            var request = new BoostMultipleRequest
            {
                Count = (uint)_countSelected,
                InventoryId = _data.itemId.Str,
                TimerId = _timerInfo.Id
            };
            Game.Rpc.BoostTimerMultiple(request).Then(ack =>
            {
                // On failure the popup stays open and shows the server's error message.
                if (ack.Result == false)
                {
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
                }
                else
                {
                    CloseSelf();
                    if (_timerInfo == null)
                    {
                        if (Game.UI.Manager.GetCurrentTab() is var tab && tab is PurchaseShopItemsTab)
                        {
                            Game.UI.Manager.Back(true);
                        }
                    }
                }
            });
        }

        private void ApplyCards()
        {
            // Sends the item's string id and the selected count for the server to apply in one
            // call.
            InventoryItemIdWithCount data = new InventoryItemIdWithCount()
            {
                InventoryItem = new InventoryItemId() { Id = _data.itemId.Str },
                Count = _countSelected
            };
            Game.Rpc.ApplyItemMultiple(data).Then(ack =>
            {
                // Same outcome handling as the timer path: show the error and stay open, or close
                // on success.
                if (ack.Result == false)
                {
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
                }
                else
                {
                    CloseSelf();
                }
            });
        }

        public void Cancel()
        {
            // Closes without sending anything.
            CloseSelf();
        }       

        #endregion

        #region Data

        /// <summary>
        /// Picks both the apply path and which preview properties the view uses.
        /// </summary>
        private enum Kind
        {
            ResourceCard = 1,
            TimeBooster = 2,
            Booster = 3,
            Exp = 5,
            HeroEnergy = 6,
            VipPoints = 7,
            VipTime = 8
        }

        /// <summary>
        /// count is the owned amount and the slider's upper bound; timerId is set only when the
        /// cards target a timer.
        /// </summary>
        public struct Data
        {
            public ItemId itemId;
            public TimerId timerId;
            public int count;
        }
        #endregion
    }
}
