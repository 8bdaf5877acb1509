/*
 * Builds the screen where the player picks troops from the city army for one march of a given kind
 * to a target location. Each public Open method picks a unit-kind filter and a march kind, checks
 * that a march can be started, then activates the tab with a Data record. Slider changes in the
 * troop items call UpdateState, which rebuilds the chosen army, derives travel time and carrying
 * capacity, trims selections that exceed the limits and rebinds the UI. Attack runs a chain: fetch
 * the target cell, ask for confirmation when the shield is on, send the request for the march
 * kind, then close the UI or show the error. The selection is saved into UI history on
 * deactivation and restored when the player navigates back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class ChooseArmyTab : ATab
    {
        [SerializeField] 
        private HeroStateInfo _heroInfo;

        /// <summary>
        /// Maps each unit type to its slider item. SetupTroop fills it during a rebind, and it is
        /// cleared before each rebind so only items bound by the latest rebind are kept.
        /// </summary>
        private Dictionary<CombatUnitType, TroopSelectItem> _items;
        /// <summary>
        /// Server data for the target cell. UpdateState sets it only outside campaign mode; it
        /// drives carrying capacity and the CanAttack check.
        /// </summary>
        private KingdomCellObjectRpc _cellObj;
        /// <summary>
        /// Troops currently picked, holding only non-zero amounts. It stays null until the first
        /// UpdateState, and the headcount properties read it as zero while null.
        /// </summary>
        private ArmyState _currentArmyState;
        /// <summary>
        /// Lock that stops a second send while a request is pending; CanAttack is false while it is
        /// set.
        /// </summary>
        private bool _commandInProcess;
        /// <summary>
        /// Carrying capacity of the chosen army, used for the target cell's resources; null in
        /// campaign mode and before the first UpdateState.
        /// </summary>
        private MarchMiningCharacteristics _marchMiningCharacteristics;
        /// <summary>
        /// Travel-time calculator for the current selection; null whenever the selection is empty.
        /// </summary>
        private SpeedContainer _speedContainer;
        private Data _data;
        /// <summary>
        /// Headcount cap for campaign mode only; MaxHeadcount reads it only when a campaign request
        /// is set.
        /// </summary>
        private ulong _customMaxHeadcount;
        /// <summary>
        /// Chooses between closing every window or going back one step after a successful send; set
        /// only by OpenReinforcementAllianceHall.
        /// </summary>
        private bool _closeAllUIOnSuccess = true;
        /// <summary>
        /// Keeps the beast-research warning from opening while a popup is already shown; reset on
        /// each activation.
        /// </summary>
        private bool _isPopupOpen;
        /// <summary>
        /// Set to false by InitForTutorial so the bound UI cannot clear the picked troops.
        /// </summary>
        private bool _canDeselect = true;
        

        /// <summary>
        /// Parameters of one opening of the tab, passed to ActivateCore as its activation object.
        /// </summary>
        private class Data
        {
            public KingdomLocation Target;
            public MarchKind Kind;
            /// <summary>
            /// Filter that decides which city troop types are listed, checked and sent.
            /// </summary>
            public Predicate<CombatUnitType> Predicate;
            /// <summary>
            /// Delay before a joint attack starts; sent only for JoinAttackMarch.
            /// </summary>
            public JointAttackStartSpan JointAttackStartSpan;
            /// <summary>
            /// The existing joint attack to join; used only by JointAttackParticipantMarch.
            /// </summary>
            public MarchId JointAttackMarchId;
            /// <summary>
            /// Reinforcement or joint-attack target user; GetTargetId prefers it over HallId.
            /// </summary>
            public UserId UserId;
            public AllianceHallId HallId;

            /// <summary>
            /// When set, the tab is in campaign mode: caps headcount, hides the hero button and
            /// skips beast and mining logic.
            /// </summary>
            public CampaignActOrQuestRequest CampaignSpendArmyRequest;

            /// <summary>
            /// Marks the target as non-player; GetTargetId and the joint-attack request pass it on.
            /// </summary>
            public bool IsNpc;
        }

        /// <summary>
        /// True when any listed city troop type is a beast, regardless of amount; always false in
        /// campaign mode.
        /// </summary>
        [Bindable]
        public bool BeastsInArmy => _data.CampaignSpendArmyRequest == null && Game.State.UserArmy.CityArmy.Where(troop => _data.Predicate(troop.CombatUnitType)).Any(troop => troop.CombatUnitType.Kind == CombatUnitKind.Beasts);

        [Bindable]
        private bool ShowHeroButton => !_heroInfo.InMarch && _data.CampaignSpendArmyRequest == null;

        [Bindable]
        public bool IsCampaignSpendArmy => _data.CampaignSpendArmyRequest != null;
        
        /// <summary>
        /// Example: march capacity 5000 with a campaign cap of 3000 gives 3000; without a campaign
        /// request it gives 5000.
        /// </summary>
        [Bindable]
        public ulong MaxHeadcount
        {
            get { 
                // The boost bag returns a different capacity depending on whether the hero goes
                // along.
                var maxHc = (ulong)Game.State.BoostsBag.GetMarchCapacity(_heroInfo.IsHeroChosen);
                if (_data.CampaignSpendArmyRequest != null)
                    return Math.Min(maxHc, _customMaxHeadcount);
                return maxHc;
            }
        }

        [Bindable]
        public string HeadcountText
        {
            get
            {
                return string.Format("{0}/{1}", Headcount.ToCommaString(), MaxHeadcount.ToCommaString());
            }
        }

        [Bindable]
        public ulong Headcount
        {
            get
            {
                // Adds up the amounts of every picked troop, beasts included, so beasts also count
                // toward the value shown by HeadcountText.
                return (_currentArmyState == null ? 0 : _currentArmyState.Troops.Sum(troop => troop.Amount));
            }
        }

        [Bindable]
        public ulong HeadcountWithoutBeasts
        {
            get
            {
                // Only non-beast amounts; this is the value CheckAllHeadcounts holds at or below
                // MaxHeadcount.
                return (_currentArmyState == null
                    ? 0
                    : _currentArmyState.Troops.Where(t => t.CombatUnitType.Kind != CombatUnitKind.Beasts).Sum(t => t.Amount));
            }
        }

        [Bindable]
        public string HeadcountWithoutBeastsText => string.Format("{0}/{1}", HeadcountWithoutBeasts.ToCommaString(), MaxHeadcount.ToCommaString());

        /// <summary>
        /// Beasts have their own cap, taken from a boost rather than from march capacity.
        /// </summary>
        [Bindable]
        public ulong BeastsMaxHeadcount => Game.State.BoostsBag.GetCurrentValue(BoostKind.BeastsMaxSizeInMarchValue);

        [Bindable]
        public string BeastsHeadcountText => string.Format("{0}/{1}", BeastsHeadcount .ToCommaString(), BeastsMaxHeadcount.ToCommaString());
        
        [Bindable]
        public ulong BeastsHeadcount
        {
            get
            {
                // Weighted by each beast type's descriptor Size, e.g. 3 beasts of size 4 count as
                // 12 toward BeastsMaxHeadcount.
                return (_currentArmyState == null
                    ? 0
                    : _currentArmyState.Troops.Where(t => t.CombatUnitType.Kind == CombatUnitKind.Beasts).Sum(t => t.Amount * Game.Data.GetDescriptorForCombatUnit(t.CombatUnitType).Size));
            }
        }

        [Bindable]
        public string RemainTime
        {
            get
            {
                // Shows zero time for an empty selection instead of asking the speed calculator.
                var time = (_speedContainer == null || _currentArmyState == null || _currentArmyState.Count == 0) 
                    ? TimeSpan.FromTicks(0)
                    : _speedContainer.TimeRequired(Game.State.MapManager.Context.User.Location, _data.Target);

                return time.ToTimeString();
            }
        }

        [Bindable]
        public string Capacity
        {
            get { return marchResourcesCapacity.ToCommaString(); }
        }

        private ulong marchResourcesCapacity
        {
            get
            {
                // Gold generators use GoldCapacity and every other cell uses Capacity; zero when
                // the cell or the characteristics are unknown.
                return (_cellObj == null || _marchMiningCharacteristics == null)
                    ? 0
                    : (_cellObj.GeneratorKind == (byte) KingdomCellGeneratorType.GoldGenerator
                        ? _marchMiningCharacteristics.GoldCapacity
                        : _marchMiningCharacteristics.Capacity);
            }
        }

        [Bindable]
        public bool CanAttack
        {
            get
            {
                var collectingResources = true;
                // Only a target with a non-empty generator needs capacity; a plain target always
                // passes this part.
                if (_cellObj != null && _cellObj.GeneratorKind != (byte) KingdomCellGeneratorType.EmptyGenerator)
                {
                    collectingResources = marchResourcesCapacity != 0;
                }

                // Blocks sending while a request is pending, when nothing is picked, or when the
                // picked army would carry nothing from a resource cell.
                return
                    !_commandInProcess && (Headcount > 0 || BeastsHeadcount > 0) && collectingResources;
            }
        }

        [Bindable]
        public bool IsFull
        {
            get
            {
                // The Select-all state is never reported as full in campaign mode.
                if (_data.CampaignSpendArmyRequest != null)
                    return false;

                if (MaxHeadcount == Headcount)
                    return true;

                // Wraps every listed city troop in an ArmyState only to compare Headcount with
                // that army's Count, so picking everything available also counts as full.
                var troops = new List<Troop>();
                troops.AddRange(Game.State.UserArmy.CityArmy.Where(troop => _data.Predicate(troop.CombatUnitType)));

                var fakeHeroArmy = new ArmyState()
                {
                    Troops = troops
                };
                
                return Headcount == fakeHeroArmy.Count;
            }
        }

        /// <summary>
        /// Builds a new collection from the filtered city army on each read; its binding calls
        /// SetupTroop for each entry.
        /// </summary>
        [Bindable]
        public Collection Troops => new Collection(GetList());

        [Bindable]
        private bool CanDeselect => _canDeselect;

        /// <summary>
        /// Travel time in whole seconds from the player's location to the target; reads
        /// _speedContainer directly.
        /// </summary>
        public int MarchSpeed => (int)_speedContainer.TimeRequired(Game.State.MapManager.Context.User.Location, _data.Target).TotalSeconds;


        /// <summary>
        /// Updates the hero flag and rebinds only the hero panel; the march values are recalculated
        /// in OnChooseStateChanged.
        /// </summary>
        public void ChooseHero(bool choose)
        {
            _heroInfo.IsHeroChosen = choose;
            _heroInfo.MakeBindReadyAndRebindAll();
        }

        List<Troop> GetList()
        {
            var troops = Game.State.UserArmy.CityArmy.Where(troop => _data.Predicate(troop.CombatUnitType)).ToList();
            // Lists by tier first and then by kind, an order different from the one ChooseAll
            // fills in.
            troops = troops.OrderBy(t => t.CombatUnitType.GetTier()).ThenBy(t => t.CombatUnitType.Kind).ToList();
            return troops;
        }

        public void Open(KingdomLocation target, MarchKind marchKind, Predicate<CombatUnitType> predicate)
        {
            Open(target, marchKind, predicate, null);
        }

        /// <summary>
        /// Shared entry for most open paths. It returns without opening when CheckForAbility fails.
        /// </summary>
        public void Open(KingdomLocation target, MarchKind marchKind, Predicate<CombatUnitType> predicate, UserId userId, AllianceHallId hallId = null, JointAttackStartSpan jointAttackStartSpan = JointAttackStartSpan.Immediatly)
        {
            if (!CheckForAbility(predicate, marchKind))
                return;

            ResetScrollPosition();
            // Clearing _items means ActivateCore neither saves nor resets the previous opening's
            // selection.
            _items = null;
            OpenWindow(new Data()
            {
                Target = target,
                Kind = marchKind,
                Predicate = predicate,
                UserId = userId,
                HallId = hallId,
                JointAttackStartSpan = jointAttackStartSpan,
            });
        }

        /// <summary>
        /// Blocks opening when no listed troop has a non-zero amount or when every march slot is in
        /// use, showing a popup in either case.
        /// </summary>
        bool CheckForAbility(Predicate<CombatUnitType> predicate, MarchKind marchKind = MarchKind.ArmyMarch)
        {
            // The filter is applied here as well, so spies at home do not make an attack march
            // possible.
            var anyHasTroops =
                Game.State.UserArmy.CityArmy.Any(troop => troop.Amount > 0 && predicate(troop.CombatUnitType));

            if (!anyHasTroops)
            {
                Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
                {
                    Content = GetTextForPopup(marchKind)
                });
                return false;
            }
            else if (Game.State.BoostsBag.GetCurrentValue(BoostKind.MarchesNumberValue) <=
                     (ulong) Game.State.MapManager.Context.UserMarches.Count)
            {
                // Example: a boost allowing 2 marches while 2 are already out gives 2 <= 2, so the
                // limit popup opens.
                Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
                {
                    Content = ScriptLocalization.MarchLimitReached
                });
                return false;
            }

            return true;
        }

        protected void ResetScrollPosition(bool isVerticalScroll = true)
        {
            var scroll = GetComponentInChildren<ScrollRect>();
            
            // Vector2.up is (0,1), which puts a vertical list at its top; Vector2.right is (1,0),
            // which puts a horizontal list at its right end.
            if (scroll != null)
                scroll.normalizedPosition = isVerticalScroll ? Vector2.up : Vector2.right;
        }

        string GetTextForPopup(MarchKind marchKind)
        {
            // Reinforcement gets its own shortage text; every other kind, including callers that
            // keep the ArmyMarch default, gets the general one.
            switch (marchKind)
            {
                case MarchKind.ReinforcingMarch:
                    return ScriptLocalization.not_enough_army_reinforcement;
                default:
                    return ScriptLocalization.not_enough_army;
            }
        }

        public void OpenAttack(KingdomLocation target)
        {
            // Attacks list every unit kind except spies, so beasts can go along.
            var predicate = new Predicate<CombatUnitType>(unitType => unitType.Kind != CombatUnitKind.Spies);
            Open(target, MarchKind.ArmyMarch, predicate);
        }
        
        public void OpenAttackAllianceHall(KingdomLocation target, AllianceHallId hallId)
        {
            var predicate = new Predicate<CombatUnitType>(unitType => unitType.Kind != CombatUnitKind.Spies);
            Open(target, MarchKind.ArmyMarch, predicate, null, hallId);
        }

        public void OpenSpy(KingdomLocation target)
        {
            // Spy marches list only spies.
            var predicate = new Predicate<CombatUnitType>(unitType => unitType.Kind == CombatUnitKind.Spies);
            Open(target, MarchKind.SpyMarch, predicate);
        }
        
        public void OpenSpyAllianceHall(KingdomLocation target, AllianceHallId hallId)
        {
            var predicate = new Predicate<CombatUnitType>(unitType => unitType.Kind == CombatUnitKind.Spies);
            Open(target, MarchKind.SpyMarch, predicate, null, hallId);
        }

        public void OpenReinforcement(KingdomLocation target, UserId userId)
        {
            // Reinforcements list everything except beasts.
            var predicate =
                new Predicate<CombatUnitType>(unitType => unitType.Kind != CombatUnitKind.Beasts);
            Open(target, MarchKind.ReinforcingMarch, predicate, userId);
        }
        
        public void OpenReinforcementAllianceHall(KingdomLocation target, AllianceHallId hallId, bool closeAllUIOnSuccess = true)
        {
            // Stays at the new value for later openings, since the other open paths do not set it.
            _closeAllUIOnSuccess = closeAllUIOnSuccess;
            var predicate =
                new Predicate<CombatUnitType>(unitType => unitType.Kind != CombatUnitKind.Beasts);
            Open(target, MarchKind.ReinforcingMarch, predicate, null, hallId);
        }

        public void OpenJoinToJointAttack(KingdomLocation target, MarchId jointAttackMarchId)
        {
            // Joining a joint attack lists neither spies nor beasts. This path and the two below
            // call Open with a Data object, skipping the scroll reset and the _items clearing done
            // by the shared Open.
            var predicate = new Predicate<CombatUnitType>(unitType => unitType.Kind != CombatUnitKind.Spies
                                                                      && unitType.Kind != CombatUnitKind.Beasts);
            if (!CheckForAbility(predicate))
                return;

            Open(new Data()
            {
                Target = target,
                Kind = MarchKind.JointAttackParticipantMarch,
                Predicate = predicate,
                JointAttackMarchId = jointAttackMarchId
            });
        }

        public void OpenCampaignSpendArmy(KingdomLocation target, CampaignActOrQuestRequest req, ulong maxHeadcount)
        {
            // Campaign spending uses the reinforcing march kind with an NPC target, so GetTargetId
            // returns a location-based NPC id.
            var predicate = new Predicate<CombatUnitType>(unitType => unitType.Kind != CombatUnitKind.Spies
                                                                      && unitType.Kind != CombatUnitKind.Beasts);
            
            if (!CheckForAbility(predicate))
                return;

            _customMaxHeadcount = maxHeadcount;
            Open(new Data()
            {
                Target = target,
                CampaignSpendArmyRequest = req,
                Kind = MarchKind.ReinforcingMarch,
                Predicate = predicate,
                IsNpc = true
            });
            // The cap is set before Open, so activation reads the current value.
        }

        public void OpenNpcJointAttack(KingdomLocation target, JointAttackStartSpan jointAttackStartSpan)
        {
            var predicate = new Predicate<CombatUnitType>(unitType => unitType.Kind != CombatUnitKind.Spies
                                                                      && unitType.Kind != CombatUnitKind.Beasts);
            
            // The march kind is passed only to choose the shortage text.
            if (!CheckForAbility(predicate, MarchKind.JoinAttackMarch))
                return;

            // Starts a new joint attack against an NPC at the target, using the given start delay.
            Open(new Data()
            {
                Target = target,
                Kind = MarchKind.JoinAttackMarch,
                Predicate = predicate,
                IsNpc = true,
                JointAttackStartSpan = jointAttackStartSpan
            });
        }

        /// <summary>
        /// Runs each time the tab becomes active. The order of steps matters: the old selection is
        /// saved before _data and the sliders are replaced, and it is restored only after the
        /// rebind has refilled _items.
        /// </summary>
        protected override void ActivateCore(object data)
        {
            _isPopupOpen = false;
            
            // Saves the values from the previous activation into UI history before ResetTroops
            // sets them to zero.
            if (_items != null)
                SaveSelection();

            _data = (Data)data;

            ResetTroops();
            // Starts empty; SetupTroop fills it while MakeBindReadyAndRebindAll binds the troop
            // list.
            _items = new Dictionary<CombatUnitType, TroopSelectItem>();
            
            _commandInProcess = false;
            _currentArmyState = null;
            
            _marchMiningCharacteristics = null;
            _speedContainer = null;
            _canDeselect = true;

            ParentWindow.SetTitle(_data.Kind.ToString());

            _heroInfo.Init(_data.Target, Lifetime);
            // Added on every activation and removed in DeactivateCore, so the handler stays
            // attached only once.
            _heroInfo.ChooseStateChanged += OnChooseStateChanged;

            // These subscriptions are tied to Lifetime and need no explicit removal here.
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellChanged(Lifetime, OnCellObjChanged);
            Game.State.BoostsBag.ListenBoostChange(Lifetime, OnBoostsChanged);
            Game.State.UserArmy.ListenArmyChange(Lifetime, OnArmyStateChanged);
            
            MakeBindReadyAndRebindAll();

            // Restores the saved picks only when returning through history, not when opening
            // forward.
            if (!HistoryMovingForward)
                RestoreSelection();
        }

        /// <summary>
        /// Sets every known slider to zero; it does nothing when _items is null, as after a fresh
        /// Open.
        /// </summary>
        void ResetTroops()
        {
            if (_items == null)
                return;
            foreach (var item in _items)
            {
                if (item.Key.Kind == CombatUnitKind.Beasts)
                {
                    item.Value.SetupValue(0, false);
                }
                else
                {
                    item.Value.SetupValue(0, false);
                }
            }
        }
        
        protected override void DeactivateCore()
        {
            // Saves before zeroing, so the history keeps the player's picks.
            SaveSelection();
            ResetTroops();
            _heroInfo.ChooseStateChanged -= OnChooseStateChanged;
        }
        
        void OnBoostsChanged(SimpleBoostsList boosts)
        {
            // Only march-bonus and berserk-hours boosts trigger a recalculation; other boost
            // changes are ignored.
            if (boosts.Boosts.Exists(boost => boost.Kind == BoostKind.MarchBonus || boost.Kind == BoostKind.BerserkHours))
            {
                UpdateState();
            }
        }

        void OnCellObjChanged(Point cell)
        {
            // Changes to any cell other than the target are ignored.
            if (cell == _data.Target)
            {
                UpdateState();
            }
        }

        void OnChooseStateChanged(bool value)
        {
            _heroInfo.IsHeroChosen = value;
            UpdateState();
        }

        /// <summary>
        /// The city army changed, so the item map is cleared and the list and full flag are
        /// rebound; SetupTroop then re-registers the items.
        /// </summary>
        void OnArmyStateChanged(CityArmyChangedNotification armyDelta)
        {
            _items.Clear();
            RaisePropertyChanged("Troops");
            RaisePropertyChanged("IsFull");
        }

        void ClearItemsAndRebindAll()
        {
            // SetupTroop runs for each listed troop during RebindAll and adds the item back, so
            // clearing first drops items for troops that are no longer listed.
            _items.Clear();
            RebindAll();
        }

        /// <summary>
        /// Binding callback for one troop entry; data is the Troop from the Troops collection.
        /// </summary>
        public void SetupTroop(GameObject gObj, object data, bool isNew)
        {
            var troop = (Troop) data;
            var item = gObj.GetComponent<TroopSelectItem>();

            // Handlers are added only when the item object is new, so reused items are not
            // subscribed twice.
            if (isNew)
            {
                // Beasts and other troops get separate handlers, but both only call UpdateState.
                if (troop.CombatUnitType.Kind == CombatUnitKind.Beasts)
                    item.OnValueChanged += OnBeastCountChanged;
                else
                    item.OnValueChanged += OnTroopCountChanged;

                item.Init(troop);
            }
            else
            {
                item.Setup(troop);
            }

            // Sliders are locked while a tutorial runs.
            item.EnableSlider = !TutorialManager.TutorialInProgress;

            _items[troop.CombatUnitType] = item;
        }

        void OnTroopCountChanged(ulong count, long delta, SmartSlider slider)
        {
            UpdateState();
        }

        void OnBeastCountChanged(ulong count, long delta, SmartSlider slider)
        {
            UpdateState();
        }

        /// <summary>
        /// Recalculates everything from the current slider values after any change to the
        /// selection, hero or target.
        /// </summary>
        void UpdateState()
        {
            var troops = new List<Troop>();
            // Leaves out zero-value items, so an empty selection gives an empty ArmyState.
            troops.AddRange(_items.Where(item => item.Value.Value != 0).Select(item => new Troop(item.Key, item.Value.Value)));

            _currentArmyState = new ArmyState()
            {
                Troops = troops,
            };

            // Stays null for an empty army, which makes RemainTime show zero.
            _speedContainer = _currentArmyState.IsEmpty() ? null : new SpeedContainer(
                _currentArmyState, Game.State.BoostsBag, _heroInfo.IsHeroChosen, Game.Data);

            // Mining capacity and target cell are refreshed only outside campaign mode.
            if (_data.CampaignSpendArmyRequest == null)
            {
                _marchMiningCharacteristics = ArmyGatheringStatsCalculator.GetMarchMiningCharacteristics(
                    Game.State.BoostsBag, _heroInfo.IsHeroChosen, _currentArmyState, Game.Data);

                var cellObj = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_data.Target);

                _cellObj = cellObj == null ? null : cellObj.Data;
            }

            // Trims before the rebind so the UI shows values that stay within the limits.
            CheckAllHeadcounts();

            ClearItemsAndRebindAll();
        }

        /// <summary>
        /// Lowers picks until both caps hold. Non-beasts are trimmed against MaxHeadcount and
        /// beasts against BeastsMaxHeadcount, starting with the last matching item in the map's
        /// enumeration order.
        /// </summary>
        void CheckAllHeadcounts()
        {
            var needToShowPopup = false;
            while (HeadcountWithoutBeasts > MaxHeadcount)
            {
                // Both exits end the loop once no non-beast item is left to lower.
                if (_items.Count <= 0)
                    break;
                
                var last = _items.LastOrDefault(i => i.Key.Kind != CombatUnitKind.Beasts && i.Value.Value != 0).Value;
                if (last == null)
                    break;

                // Example: max 1000, headcount 1300 and a last item at 500. Since 1300 > 1500 is
                // false, the item is set to 500 - 1300 + 1000 = 200. The subtraction wraps in
                // ulong, but in the default unchecked context the addition brings it back to the
                // right value.
                if (HeadcountWithoutBeasts > last.Value + MaxHeadcount)
                    last.SetupValue(0, true);
                else
                    last.SetupValue(last.Value - HeadcountWithoutBeasts + MaxHeadcount, true);
            }

            while (BeastsHeadcount > BeastsMaxHeadcount)
            {
                // Finds the last beast item that still has a non-zero value.
                var lastBeast = _items.Last(i => i.Key.Kind == CombatUnitKind.Beasts && i.Value.Value != 0).Value;
                if (lastBeast == null)
                    break;

                // Any beast trimmed here marks the warning for display.
                needToShowPopup = lastBeast.Value != 0;

                var size = Game.Data.GetDescriptorForCombatUnit(lastBeast.UnitType).Size;
                // Example: beast cap 10, one beast type of size 4 with 5 picked, so headcount 20.
                // Since 20 > 30 is false, the value becomes (20 - 20 + 10) / 4 = 2 after integer
                // division, giving 8 <= 10.
                if (BeastsHeadcount > (lastBeast.Value * size + BeastsMaxHeadcount))
                    lastBeast.SetupValue(0, true);
                else
                    lastBeast.SetupValue((lastBeast.Value*size - BeastsHeadcount + BeastsMaxHeadcount) / size, true);
            }

            var beastResearch = Game.State.ResearchLab.GetResearch("Tech100");
            // The warning opens only when beasts were trimmed, the research looked up above is at
            // level 0, and no popup is already open.
            if (needToShowPopup && beastResearch.Research.Level == 0 && !_isPopupOpen)
            {
                Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
                {
                    Title = ScriptLocalization.warning,
                    Content = ScriptLocalization.Get("BeastResearchPopupText")
                });
                _isPopupOpen = true;
            }
        }

        /// <summary>
        /// Called when a popup is about to show, so the beast warning does not stack on top of it.
        /// </summary>
        public override void PopupWillShown()
        {
            _isPopupOpen = true;
        }

        public void Attack()
        {
            // In the tutorial step whose act id is 8, the button only closes the UI and no march
            // is sent.
            if (TutorialManager.TutorialInProgress && TutorialManager.CurrentTutorialStep != null &&
                TutorialManager.CurrentTutorialStep.Act.GetId() == 8)
            {
                UI.Manager.CloseAll();
                return;
            }

            // Sending is locked before the checks. On the beast-limit error below, it is
            // unlocked again.
            _commandInProcess = true;
            RaisePropertyChanged("CanAttack");
            
            if (BeastsHeadcount > BeastsMaxHeadcount)
            {
                UI.Manager.ShowError(ScriptLocalization.BeastMarchLimitReached);
                _commandInProcess = false;
                RaisePropertyChanged("CanAttack");
                return;
            }
            
            // Fetches the target cell fresh from the server before deciding on the shield warning.
            Game.State.MapManager.Context.CurrentKingdom.Request.RequestCell(_data.Target).Then(AlertShield);
        }

        void AlertShield(KingdomCellObjectRpc cell)
        {
            // Reinforcing marches are not aggressive; every other kind listed here is.
            bool isAggressiveMarchKind = false;
            
            switch(this._data.Kind)
            {
            case MarchKind.SpyMarch:
            case MarchKind.JoinAttackMarch:
            case MarchKind.JointAttackParticipantMarch:
            case MarchKind.ArmyMarch:
                isAggressiveMarchKind = true;
                break;
            default:
                isAggressiveMarchKind = false;
                break;
            }

            var isAggressiveTarget = false;

            // Decides whether the target counts as hostile, based on the fetched cell's object
            // type.
            switch ((KingdomCellObjectType)cell.ObjectType)
            {
            case KingdomCellObjectType.Village:
                isAggressiveTarget= true;
                break;
            case KingdomCellObjectType.AllianceHall:
                // An alliance hall is hostile unless the conqueror's alliance is the player's own.
                isAggressiveTarget = (Game.State.AlliancesManager.IsMyAlliance(cell.AllianceHallConqueror) == false);
                break;
            case KingdomCellObjectType.Fortpost:
                // A fortpost counts as hostile only while it holds a march.
                isAggressiveTarget = (cell.MarchId != null);
                break;
            case KingdomCellObjectType.UserCity:
                // A city of another alliance is hostile. A city of the player's own alliance
                // counts only for joint-attack kinds.
                isAggressiveTarget = (Game.State.AlliancesManager.IsMyAlliance(cell.CityAllianceId) == false)
                                     || (Game.State.AlliancesManager.IsMyAlliance(cell.CityAllianceId) 
                                        && (_data.Kind == MarchKind.JoinAttackMarch || _data.Kind == MarchKind.JointAttackParticipantMarch));
                break;
            default:
                isAggressiveTarget = false;
                break;
            }
    
            // An attack that would drop the shield needs a Yes answer. Sending is unlocked while
            // the question is open and locked again on Yes.
            if (Game.State.BoostsBag.IsShieldOn() && isAggressiveMarchKind && isAggressiveTarget)
            {
                _commandInProcess = false;
                RaisePropertyChanged("CanAttack");
                Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data()
                {
                    Content = ScriptLocalization.loss_shield_warning,
                    Title = ScriptLocalization.warning,
                    YesText = ScriptLocalization.Yes,
                    NoText = ScriptLocalization.No,
                    AcceptEvent = () =>
                    {
                        _commandInProcess = true;
                        RaisePropertyChanged("CanAttack");
                        StartAttack(cell);
                    }
                });
                return;
            }
            
            // No shield, or a non-aggressive march or target, sends without asking.
            StartAttack(cell);
        }

        /// <summary>
        /// Sends the request for the march kind; each server answer either closes the UI or shows
        /// the error and releases the lock.
        /// </summary>
        void StartAttack(KingdomCellObjectRpc cell)
        {
            switch (_data.Kind)
            {
                case MarchKind.ArmyMarch:
                case MarchKind.SpyMarch:
                    // A tutorial target never reaches the server; a successful answer is faked so
                    // the UI closes as usual.
                    if (Game.State.MapManager.Tutorial.CheckForTutorial(_data.Target))
                    {
                        UI.Manager.NotifyOnTutorialAction("Attack");
                        UpdateCanAttack(new BoolAck(){Result = true});
                    }
                    else
                        Game.State.MapManager.Context.UserMarches
                            .StartMarch(_data.Kind, _currentArmyState, _data.Target, _heroInfo.IsHeroChosen, _data.HallId)
                            .Then(UpdateCanAttack);
                    break;
                case MarchKind.ReinforcingMarch:
                    // The target id comes from GetTargetId: user first, then alliance hall, then
                    // an NPC location.
                    Game.State.MapManager.Context.UserMarches
                        .StartReinfocementMarsh(_currentArmyState, _data.Target, _heroInfo.IsHeroChosen, GetTargetId())
                        .Then(UpdateCanAttack);
                    break;
                case MarchKind.JoinAttackMarch:
                    // Builds the request that starts a new joint attack, with its delay and target
                    // description.
                    var jointAttackRequest = new JointAttackRequest()
                    {
                        Army = _currentArmyState,
                        Destination = _data.Target,
                        WithHero = _heroInfo.IsHeroChosen,
                        StartIn = _data.JointAttackStartSpan,
                        TargetId = new MarchTargetId()
                        {
                            UserId = _data.UserId,
                            HallId = _data.HallId,
                            IsNpc = _data.IsNpc
                        }
                    };

                    Game.Rpc.InitiateJointAttack(jointAttackRequest).Then(UpdateCanAttack);
                    break;
                case MarchKind.JointAttackParticipantMarch:
                    var request = new JointAttackParticipantCharacteristics()
                    {
                        Army = _currentArmyState,
                        WithHero = _heroInfo.IsHeroChosen,
                        JointAttackId = _data.JointAttackMarchId,
                    };
                    // Joining always goes back one step on success and ignores
                    // _closeAllUIOnSuccess.
                    Game.Rpc.ParticipateInJointAttack(request).Then(ack =>
                    {
                        if (ack.Result)
                        {
                            UI.Manager.Back(true);
                        }
                        else
                        {
                            UI.Manager.ShowError(ack.ErrorMessageId);
                            _commandInProcess = false;
                            RaisePropertyChanged("CanAttack");
                        }
                    });
                    break;
                default:
                    // Unsupported kinds send nothing and only release the lock.
                    _commandInProcess = false;
                    RaisePropertyChanged("CanAttack");
                    break;
            }

            // Logged right after the request is dispatched, before any answer arrives and for
            // every kind.
            AnalyticsContext.LogMarchStartedEvent(_data.Kind,
                (KingdomCellObjectType)cell.ObjectType,
                _data.Target.ToShortString(),
                _heroInfo.IsHeroChosen
            );
        }

        void UpdateCanAttack(BoolAck serverAnswear)
        {
            if (serverAnswear.Result)
            {
                // Unity's overloaded equality makes a destroyed component compare equal to null,
                // so navigation is skipped once the tab is gone.
                if (this != null)
                {
                    if (_closeAllUIOnSuccess)
                    {
                        UI.Manager.CloseAll();
                    }
                    else
                    {
                        UI.Manager.Back(true);
                    }
                }
            }
            else
            {
                UI.Manager.ShowError(serverAnswear.ErrorMessageId);
                _commandInProcess = false;
                RaisePropertyChanged("CanAttack");
            }
        }

        public void ChooseAll()
        {
            // Budget of non-beast troops still to be placed; beasts do not consume it.
            ulong maxValue = MaxHeadcount;
            var troops = Game.State.UserArmy.CityArmy.Where(troop => _data.Predicate(troop.CombatUnitType)).ToList();
            // Fills by kind first and then by tier.
            troops = troops.OrderBy(t => t.CombatUnitType.Kind).ThenBy(t => t.CombatUnitType.GetTier()).ToList();
            foreach (var troop in troops)
            {
                var isBeast = troop.CombatUnitType.Kind == CombatUnitKind.Beasts;
                var beastResearch = Game.State.ResearchLab.GetResearch("Tech100");
                // Skips troop types with no units, types outside the filter, and beasts while the
                // research looked up above is at level 0.
                if (troop.Amount == 0 || (_data.Predicate != null && !_data.Predicate(troop.CombatUnitType)) || beastResearch.Research.Level == 0 && isBeast)
                    continue;
                
                TroopSelectItem item;
                if (_items.TryGetValue(troop.CombatUnitType, out item))
                {
                    // Example: budget 1000, first type 700 and second type 600 give 700, then 300,
                    // with 300 taken from the second type.
                    item.SetupValue((ulong)Mathf.Min(troop.Amount, maxValue), true);
                    if (!isBeast)
                        maxValue -= item.Value;
                }
            }
            
            RebindAll();
        }

        /// <summary>
        /// Tutorial setup: selects everything with the hero and then locks the controls.
        /// </summary>
        public void InitForTutorial()
        {
            ChooseAll();
            ChooseHero(true);
            _canDeselect = false;
            RaisePropertyChanged("CanDeselect");
            // Controls are disabled by a coroutine rather than directly.
            StartCoroutine(WaitAndDeactivateControls());
        }

        IEnumerator WaitAndDeactivateControls()
        {
            // Waits one frame before disabling, so it reaches the selectables that exist at that
            // point.
            yield return null;
            var scrollRect = GetComponentInChildren<ScrollRect>();
            if (scrollRect != null && scrollRect.content != null)
            {
                var selectables = scrollRect.content.transform.GetComponentsInChildren<Selectable>();
                foreach (var select in selectables)
                {
                    select.interactable = false;
                }
            }
        }

        public void DeselectAll()
        {
            // Walks the city army instead of _items and skips empty types, then clears and
            // rebinds.
            foreach (var troop in Game.State.UserArmy.CityArmy)
            {
                if (troop.Amount == 0)
                    continue;

                TroopSelectItem item;
                if (_items.TryGetValue(troop.CombatUnitType, out item))
                {
                    item.SetupValue(0, true);

                }
            }

            ClearItemsAndRebindAll();
        }

        /// <summary>
        /// Stores a copy of type-to-value picks as UI history data for RestoreSelection.
        /// </summary>
        void SaveSelection()
        {
            var dic = new Dictionary<CombatUnitType, ulong>();
            // A null map means there is nothing to save, so the history entry is left untouched.
            if (_items == null)
                return;

            _items.ForEach(i => dic.Add(i.Key, i.Value.Value));
            Game.UI.Manager.SetHistoryData(dic);
        }

        void RestoreSelection()
        {
            // Any history data that is not this map type is ignored.
            var data = Game.UI.Manager.GetHistoryData() as Dictionary<CombatUnitType, ulong>;
            if (data != null)
            {
                foreach (var item in data)
                {
                    TroopSelectItem troopSelectItem;
                    // Saved types with no bound item are skipped.
                    if (_items.TryGetValue(item.Key, out troopSelectItem))
                    {
                        troopSelectItem.SetupValue(item.Value, true);
                    }
                }
            }
        }

        /// <summary>
        /// Precedence is user id, then alliance hall id, then an NPC location; it returns null when
        /// none of them apply.
        /// </summary>
        MarchTargetId GetTargetId()
        {
            if (_data.UserId != null)
            {
                return MarchTargetId.FromUserId(_data.UserId);
            }

            if (_data.HallId != null)
            {
                return MarchTargetId.FromAllianceHallId(_data.HallId);
            }

            if (_data.IsNpc)
            {
                return new MarchTargetId()
                {
                    Location = _data.Target,
                    IsNpc = true
                };
            }

            return null;
        }
    }
}
