/*
 * Drives a tab that shows one combat unit's stats and lets the player train or dismiss it. The
 * Open and Show methods wrap the unit type and a starting TroopTabState in a TroopTabData that
 * ActivateCore unpacks. ActivateCore then validates requirements, sets up both sliders and
 * subscribes to army, boost and inventory changes for the tab's Lifetime. Slider moves and those
 * notifications recompute the shared _validationResult and _troopTabState and raise property
 * changes so bound UI refreshes. Train and dismiss buttons send requests through InputEventScript
 * using the current slider values.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    using global::System.Collections;
    using global::System.Linq;

    using I2.Loc;

    using DG.Tweening;

    using UnityEngine;
    using UnityEngine.UI;

    using global::System;
    using global::System.Collections.Generic;

    using BelneVo.Flibustiers.Common.Api;
    using BelneVo.Flibustiers.Common.RequirementsSystem;
    using BelneVo.Flibustiers.Common.ResourceSystem;

    using Flibustiers.Client.Assets.System.Core;
    using Flibustiers.Client.Assets.System.Core.Extensions;
    using Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
    using Flibustiers.Client.System.Core.Extensions;
    using Flibustiers.Client.System.Scripts.Analytics;
    using Flibustiers.Client.System.Scripts.Components;
    using Flibustiers.Client.System.Scripts.Components.GUI;

    /// <summary>
    /// Besides being a tab, it returns the unit type's name as its tutorial value through
    /// GetTutorialValue.
    /// </summary>
    public class CombatUnitInfo : ATab, ITutorialValueObject
    {
        [SerializeField]
        private UpgradePanel _upgradePanel;
        [SerializeField]
        private SmartSlider _trainSlider;
        [SerializeField]
        private SmartSlider _dismissSlider;
        [SerializeField]
        private TimerWidget _trainingTimer;
        [SerializeField]
        private TroopItem _troopItem;

        /// <summary>
        /// _animationGroup's GameObject is expected to carry the ScrollRect that ShowPanel and
        /// ShowHidePanel scroll; when it has none, both methods do nothing.
        /// </summary>
        [Space, Header("AnimationSettigs"), SerializeField]
        private CanvasGroup _animationGroup;
        [SerializeField]
        private RectTransform _hidePanelRect;

        /// <summary>
        /// Only passed on to ShowPanel when ActivateCore starts it.
        /// </summary>
        [SerializeField]
        private float _delay = 0f;
        [SerializeField]
        private float _duration;
        [SerializeField]
        private AnimationCurve _curve;

        #region Variables

        /// <summary>
        /// Set by ActivateCore from TroopTabData before any validation or descriptor lookup, since
        /// Descriptor, CityTroop and most bindable getters read it.
        /// </summary>
        protected CombatUnitType _unitType;

        /// <summary>
        /// Result of validating _trainSlider.Value units at the current time; refreshed by
        /// UpdateValidate and read by the cost, requirement and lock properties.
        /// </summary>
        private ValidationResult _validationResult;
        /// <summary>
        /// Built in Awake and keyed by item id, so Requirements must not be read before Awake has
        /// run.
        /// </summary>
        private GenericCompare<InventoryItem> _requirementsComparer;
        /// <summary>
        /// Mode of the tab; ActivateCore, InitTrainSlider and OnArmyChanged_UpdateArmyState move it
        /// between the TroopTabState values, and bound UI reads it through TroopTabStates.
        /// </summary>
        private TroopTabState _troopTabState;

        #endregion


        #region BindingProperties
        [Binding.Bindable]
        public string TrainGoldCostText =>
            _validationResult.GoldPrice.ToResourceString();

        [Binding.Bindable]
        public string TrainTimeCost =>
            _validationResult.TimeInSecs.ToTimeString();

        [Binding.Bindable]
        public bool CanDismiss => _dismissSlider.Value != 0;

        /// <summary>
        /// In Dismiss mode no price is shown, so the getter returns a default collection instead of
        /// the validated resource list.
        /// </summary>
        [Binding.Bindable]
        public Binding.Collection Requirements {
            get {
                if (_troopTabState == TroopTabState.Dismiss) {
                    return default(Binding.Collection);
                }

                return new Binding.Collection(_validationResult.ResourcePrice.Items, _requirementsComparer);
            }
        }

        /// <summary>
        /// The unit counts as locked only when a failed requirement is a ResearchRequirement;
        /// missing resources alone never lock it, and Dismiss mode never shows it locked.
        /// </summary>
        [Binding.Bindable]
        public bool UnitLocked {
            get {
                if (_troopTabState == TroopTabState.Dismiss) {
                    return false;
                }
                return _validationResult.FailedRequirements.Any(r => r is BelneVo.Flibustiers.Common.RequirementsSystem.ResearchRequirement);
            }
        }

        [Binding.Bindable]
        public bool IsTraining {
            get {
                // Short-circuits when both the troop and the beast training queues are empty,
                // before scanning them for this unit type.
                if (Game.State.UserArmy.IsTrainQueueEmpty() && Game.State.UserArmy.IsBeastsTrainQueueEmpty()) {
                    return false;
                }
                return Game.State.UserArmy.Training.Exists(troop => troop.CombatUnitType.Equals(_unitType)) ||
                    Game.State.UserArmy.BeastTraining.Exists(troop => troop.CombatUnitType.Equals(_unitType));
            }
        }

        [Binding.Bindable]
        private bool IncreasedAttack { get; set; }

        /// <summary>
        /// Reading this getter also recomputes AttackCurrentPersent, AttackNextPersent and
        /// IncreasedAttack and raises their changes, so those three only update when Attack is
        /// read.
        /// </summary>
        [Binding.Bindable]
        public string Attack {
            get {
                // Kinds not listed in the switch keep the infantry attack boost.
                BelneVo.Flibustiers.Common.Api.BoostKind boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.InfantryAttackPercent;
                switch (_unitType.Kind) {
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Archers: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.ArchersAttackPercent; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.BeastsAttackPercent; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Corsair: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.UC_BASE_CORSAIR_ATTACK_PROBABILITY_UP; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Gunman: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.UC_BASE_GUNNER_ATTACK_PROBABILITY_UP; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Cavalry: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.CavalryAttackPercent; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Watchtower: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.UC_BASE_DEFENCE_TOWER_ATTACK_PROBABILITY_UP; break;
                }
                // The kind-specific boost and the general units attack boost both apply to the
                // descriptor's base attack.
                ulong increasedAttack = Game.State.BoostsBag.IncreaseByPercent(Descriptor.Attack,boostKind,BelneVo.Flibustiers.Common.Api.BoostKind.UnitsAttackPercent);
                // For Beasts the bonus is formatted with commas here; for other kinds it stays a
                // number.
                object boostIcrease = Descriptor.UnitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts ? (increasedAttack - Descriptor.Attack).ToCommaString() : (increasedAttack - Descriptor.Attack);

                // Bars are scaled against the larger of twice the base and the boosted value.
                // Example: base 50, boosted 60 gives max 100, so the bars read 0.5 and 0.6;
                // boosted 130 gives max 130, so 0.385 and 1.
                float max = Math.Max(2f * Descriptor.Attack, increasedAttack);
                AttackCurrentPersent = 0;
                AttackNextPersent = 0;
                // A zero base with no boost gives max 0; both bars then stay at 0 instead of
                // dividing by zero.
                if (max != 0f) {
                    AttackCurrentPersent = 1f * Descriptor.Attack / max;
                    AttackNextPersent = 1f * increasedAttack / max;
                }
                base.RaisePropertyChanged(nameof(AttackCurrentPersent));
                base.RaisePropertyChanged(nameof(AttackNextPersent));

                IncreasedAttack = increasedAttack != Descriptor.Attack;
                base.RaisePropertyChanged(nameof(IncreasedAttack));
                // With a boost the text is the base value plus a coloured "+ bonus"; without one,
                // boosted equals base and only that number is shown.
                return IncreasedAttack ? $"{Descriptor.Attack.ToCommaString()} <color=#B9D35DFF>+ {boostIcrease:##.##}</color>" : $"{increasedAttack.ToCommaString()}";
            }
        }

        [Binding.Bindable]
        private float AttackCurrentPersent { get; set; }

        [Binding.Bindable]
        private float AttackNextPersent { get; set; }

        [Binding.Bindable]
        private bool IncreasedDefence { get; set; }

        /// <summary>
        /// Works like Attack with the defence boosts; reading it also refreshes the
        /// DefenceCurrentPersent, DefenceNextPersent and IncreasedDefence values it raises.
        /// </summary>
        [Binding.Bindable]
        public string Defence {
            get {
                // Kinds not listed in the switch keep the infantry defence boost.
                BelneVo.Flibustiers.Common.Api.BoostKind boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.InfantryDefencePercent;
                switch (_unitType.Kind) {
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Archers: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.ArchersDefencePercent; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.BeastsDefencePercent; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Corsair: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.UC_BASE_CORSAIR_LIFE_PROBABILITY_UP; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Gunman: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.UC_BASE_GUNNER_LIFE_PROBABILITY_UP; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Cavalry: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.CavalryDefencePercent; break;
                    case BelneVo.Flibustiers.Common.Api.CombatUnitKind.Watchtower: boostKind = BelneVo.Flibustiers.Common.Api.BoostKind.UC_BASE_DEFENCE_TOWER_LIFE_PROBABILITY_UP; break;
                }
                ulong increasedDefence = Game.State.BoostsBag.IncreaseByPercent(Descriptor.Defence, boostKind, BelneVo.Flibustiers.Common.Api.BoostKind.UnitsDefencePercent);
                object boostIcrease = Descriptor.UnitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts ? (increasedDefence - Descriptor.Defence).ToCommaString() : (increasedDefence - Descriptor.Defence);

                // Same scaling as Attack: base 40 boosted to 50 gives max 80, so the bars read 0.5
                // and 0.625.
                float max = Math.Max(2f * Descriptor.Defence, increasedDefence);
                DefenceCurrentPersent = 0;
                DefenceNextPersent = 0;
                if (max != 0f) {
                    DefenceCurrentPersent = 1f * Descriptor.Defence / max;
                    DefenceNextPersent = 1f * increasedDefence / max;
                }
                base.RaisePropertyChanged(nameof(DefenceCurrentPersent));
                base.RaisePropertyChanged(nameof(DefenceNextPersent));

                IncreasedDefence = increasedDefence != Descriptor.Defence;
                base.RaisePropertyChanged(nameof(IncreasedDefence));

                return IncreasedDefence ? $"{Descriptor.Defence.ToCommaString()} <color=#B9D35DFF>+ {boostIcrease:##.##}</color>" : $"{increasedDefence.ToCommaString()}";
            }
        }

        [Binding.Bindable]
        private float DefenceCurrentPersent { get; set; }

        [Binding.Bindable]
        private float DefenceNextPersent { get; set; }

        [Binding.Bindable]
        private bool IncreasedHealth { get; set; }

        /// <summary>
        /// Unlike Attack and Defence, health uses only the general units health boost, with no
        /// per-kind boost.
        /// </summary>
        [Binding.Bindable]
        public string Health {
            get {
                ulong increasedHealth = Game.State.BoostsBag.IncreaseByPercent(Descriptor.Health,BelneVo.Flibustiers.Common.Api.BoostKind.UnitsHealthPercent);

                object boostIcrease = Descriptor.UnitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts ? (increasedHealth - Descriptor.Health).ToCommaString() : (increasedHealth - Descriptor.Health);

                // Same scaling as Attack: base 100 boosted to 250 gives max 250, so the bars read
                // 0.4 and 1.
                float max = Math.Max(2f * Descriptor.Health, increasedHealth);
                HealthCurrentPersent = 0;
                HealthNextPersent = 0;
                if (max != 0f) {
                    HealthCurrentPersent = 1f * Descriptor.Health / max;
                    HealthNextPersent = 1f * increasedHealth / max;
                }
                base.RaisePropertyChanged(nameof(HealthCurrentPersent));
                base.RaisePropertyChanged(nameof(HealthNextPersent));

                IncreasedHealth = increasedHealth != Descriptor.Health;
                base.RaisePropertyChanged(nameof(IncreasedHealth));
                return IncreasedHealth ? $"{Descriptor.Health.ToCommaString()} <color=#B9D35DFF>+ {boostIcrease:##.##}</color>" : $"{increasedHealth.ToCommaString()}";
            }
        }

        [Binding.Bindable]
        private float HealthCurrentPersent { get; set; }

        [Binding.Bindable]
        private float HealthNextPersent { get; set; }

        [Binding.Bindable]
        public string Upkeep => string.Format(ScriptLocalization.FoodPerHourID, Descriptor.Upkeep.ToCommaString());

        [Binding.Bindable]
        public string Speed => Descriptor.Speed.ToString("##.##");

        [Binding.Bindable]
        public string Capacity => Descriptor.Capacity.ToCommaString();

        [Binding.Bindable]
        public string Influence => Descriptor.Influence.ToCommaString();

        [Binding.Bindable]
        public string XP => Descriptor.XP.ToCommaString();

        /// <summary>
        /// Watchtowers get the default collection; other kinds list only modificators above zero.
        /// </summary>
        [Binding.Bindable]
        public Binding.Collection EffectiveAgainstItems => _unitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Watchtower ? Binding.Collection.Default : new Binding.Collection(Game.Data.GetUnitKindModificator(_unitType.Kind).Modificators.Where(m => m.Modificator > 0));

        /// <summary>
        /// Built from the unit kind's vulnerabilities, keeping only negative modificators;
        /// watchtowers get the default collection.
        /// </summary>
        [Binding.Bindable]
        public Binding.Collection WeakAgainstItems => _unitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Watchtower ? Binding.Collection.Default : new Binding.Collection(Game.Data.GetUnitVulnerabilities(_unitType.Kind).Modificators.Where(m => m.Modificator < 0));

        /// <summary>
        /// Appends "sum/max" to the localized label, where sum is BeastsSizeSum and max is the
        /// beasts max-alive boost value.
        /// </summary>
        [Binding.Bindable]
        public string TrainBeastCount(string localeId) {
            return string.Format(ScriptLocalization.Get(localeId) + " {0}/{1}", BeastsSizeSum, Game.State.BoostsBag.GetCurrentValue(BelneVo.Flibustiers.Common.Api.BoostKind.BeastsMaxAliveNumberValue));
        }

        /// <summary>
        /// True once a Menagerie at the data's maximum level is constructed.
        /// </summary>
        [Binding.Bindable]
        public bool MenagerieLevelIsMax => Game.State.City.BuildingOfLevelConstructed(new BelneVo.Flibustiers.Common.Api.BuildingWithLevel {
            BuildingType = BelneVo.Flibustiers.Common.Api.BuildingType.Menagerie,
            Level = Game.Data.GetMaxLevel(BelneVo.Flibustiers.Common.Api.BuildingType.Menagerie)
        });

        [Binding.Bindable]
        private bool IsBeast {
            get {
                return _unitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts;
            }
        }

        /// <summary>
        /// Exposes the private state as Enum, with ReturnType naming TroopTabState.
        /// </summary>
        [Binding.Bindable(ReturnType = typeof(TroopTabState))]
        private Enum TroopTabStates => _troopTabState;
        #endregion

        #region Properties
        /// <summary>
        /// Looked up from game data on every access rather than cached.
        /// </summary>
        private BelneVo.Flibustiers.Common.Api.CombatUnitDescriptor Descriptor =>
            Game.Data.GetDescriptorForCombatUnit(_unitType);

        /// <summary>
        /// First troop of this unit type in the city army, or null when none is stationed there.
        /// </summary>
        private BelneVo.Flibustiers.Common.Api.Troop CityTroop => Game.State.UserArmy.CityArmy.FirstOrDefault(troop => troop.CombatUnitType.Equals(_unitType));

        /// <summary>
        /// Total space taken by beasts: every beast troop across training, beast training, city,
        /// healing, out-of-city and wounded armies, each weighted by its descriptor Size. Example:
        /// 3 beasts of size 4 plus 2 of size 5 give 22.
        /// </summary>
        private ulong BeastsSizeSum {
            get {
                return (from troop in Game.State.UserArmy.Training
                                .Concat(Game.State.UserArmy.BeastTraining)
                                .Concat(Game.State.UserArmy.CityArmy)
                                .Concat(Game.State.UserArmy.HealingArmy)
                                .Concat(Game.State.UserArmy.OutOfCityArmy)
                                .Concat(Game.State.UserArmy.WoundedArmy)
                        where troop.CombatUnitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts
                        select troop
                    )
                    .Sum(troop => troop.Amount * Game.Data.GetDescriptorForCombatUnit(troop.CombatUnitType).Size);
            }
        }

        public BelneVo.Flibustiers.Common.Api.CombatUnitType UnitType {
            get {
                return _unitType;
            }
        }
        #endregion

        public object GetTutorialValue()
        {
            return _unitType.Name;
        }

        #region MonoBehaviour
        /// <summary>
        /// Creates the requirements comparer before any activation, so Requirements can be bound.
        /// </summary>
        private void Awake() {
            _requirementsComparer = new GenericCompare<InventoryItem>(item => item.Itemid);
        }
        #endregion

        #region Opens
        /// <summary>
        /// The Open variants go through OpenWindow, while the Show variants call ActivateCore
        /// directly; all three pairs differ only in the starting state.
        /// </summary>
        public void OpenForTrain(BelneVo.Flibustiers.Common.Api.CombatUnitType unitType) {
            OpenWindow(new TroopTabData() { UnitType = unitType, State = TroopTabState.OpenedForTrain });
        }

        public void ShowForTrain(BelneVo.Flibustiers.Common.Api.CombatUnitType unitType) {
            ActivateCore(new TroopTabData() { UnitType = unitType, State = TroopTabState.OpenedForTrain });
        }

        public void OpenInfo(BelneVo.Flibustiers.Common.Api.CombatUnitType unitType) {
            OpenWindow(new TroopTabData() { UnitType = unitType, State = TroopTabState.Info });
        }

        public void ShowInfo(BelneVo.Flibustiers.Common.Api.CombatUnitType unitType) {
            ActivateCore(new TroopTabData() { UnitType = unitType, State = TroopTabState.Info });
        }


        public void OpenForDismiss(BelneVo.Flibustiers.Common.Api.CombatUnitType unitType) {
            OpenWindow(new TroopTabData() { UnitType = unitType, State = TroopTabState.Dismiss });
        }

        public void ShowForDismiss(BelneVo.Flibustiers.Common.Api.CombatUnitType unitType) {
            ActivateCore(new TroopTabData() { UnitType = unitType, State = TroopTabState.Dismiss });
        }

        /// <summary>
        /// Data of any other type leaves the tab untouched. The slider handlers added here are
        /// removed again in DeactivateCore.
        /// </summary>
        protected override void ActivateCore(object data) {
            if (!(data is TroopTabData)) {
                return;
            }
            _trainSlider.OnValueChanged += OnTrainCountChanged_RebindCountable;
            _dismissSlider.OnValueChanged += OnDismissCountChanged_RebindDismissed;

            _unitType = ((TroopTabData)data).UnitType;
            _troopTabState = ((TroopTabData)data).State;

            // Validation runs before the Info check, because UnitLocked reads _validationResult.
            UpdateValidate();
            // Info mode shows the requirements panel and switches to training mode unless a
            // research requirement still locks the unit.
            if (_troopTabState == TroopTabState.Info) {
                _upgradePanel.ShowRequirements(_validationResult);
                if (!UnitLocked) {
                    _troopTabState = TroopTabState.OpenedForTrain;
                }
            }
            ParentWindow.SetLocalizedTitle(_unitType.GetLocalizedName());

            // Runs after the state is settled, because InitTrainSlider may change OpenedForTrain
            // to NoSpaceForBeasts for beasts.
            InitTrainSlider();
            // The dismiss slider ranges over the units in the city and starts at 0, so CanDismiss
            // starts false.
            _dismissSlider.Init(Game.State.UserArmy.GetAmountInCity(_unitType), 0, 0, 0);

            // Dismiss mode counts only the troop stationed in the city; other modes count the
            // unit's total amount.
            if (_troopTabState == TroopTabState.Dismiss) {
                _troopItem.Initialize(_unitType, (CityTroop?.Amount ?? 0), true);
            } else {
                _troopItem.Initialize(_unitType, Game.State.UserArmy.GetTotalAmount(_unitType), true);
            }


            // A running queue entry for this unit overrides whatever state was set above.
            if (IsTraining) {
                _trainingTimer.Initialize(Descriptor.UnitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts ? BelneVo.Flibustiers.Common.Api.TimerKind.BeastsTrainTimer : BelneVo.Flibustiers.Common.Api.TimerKind.TrainTimer);
                _troopTabState = TroopTabState.IsTraining;
            }

            // All three subscriptions are tied to Lifetime, so they are not removed by hand in
            // DeactivateCore.
            Game.State.UserArmy.ListenArmyChange(Lifetime, OnArmyChanged_UpdateArmyState);
            Game.State.BoostsBag.ListenBoostChange(Lifetime, OnBoostsBagChanged_UpdateTrainState);
            Game.State.Inventory.OnListenInventoryChanged(Lifetime, OnInventoryChanged_UpdateReqirements);

            // A ulong stored by DeactivateCore restores the previous slider value when the tab is
            // reopened.
            object historyData = Game.UI.Manager.GetHistoryData();
            if (historyData is ulong) {
                SetTrainSliderValue((ulong)historyData);
            }

            Game.CoroutineProvider.StartCoroutine(ShowPanel(_delay));

            MakeBindReadyAndRebindAll();
            Game.Audio.Play(AudioId.WavesTheme, true);
        }

        /// <summary>
        /// Yields twice, so the scroll is positioned two frames after activation, once ActivateCore
        /// has finished and rebound everything.
        /// </summary>
        IEnumerator ShowPanel(float delay = 0)
        {
            yield return null;
            yield return null;

            var scroll = _animationGroup.GetComponent<ScrollRect>();
            if (scroll != null) {
                // Any running scroll tween is killed first, so it cannot overwrite the position
                // set here.
                scroll.DOKill();
                scroll.normalizedPosition = Vector2.one;
                scroll.enabled = true;

                float height = _hidePanelRect.parent.transform.GetRectTransform().sizeDelta.y;

                // The pivot is moved to the top edge so its local y measures from the top of the
                // content.
                _hidePanelRect.pivot = new Vector2(_hidePanelRect.pivot.x, 1);

                // Example: parent height 1000 and local y -310 give topOffset 320, so the scroll
                // starts at 1 - 0.32 = 0.68.
                float topOffset = Math.Abs(_hidePanelRect.transform.localPosition.y - 10f);
                scroll.normalizedPosition = new Vector2(scroll.normalizedPosition.x, 1f - (topOffset / height));
            }
		}

        /// <summary>
        /// Toggles the panel by tweening the scroll; a second call while a tween is running is
        /// ignored.
        /// </summary>
        public void ShowHidePanel()
        {
            var scroll = _animationGroup.GetComponent<ScrollRect>();
            if (scroll != null) {
                if (DOTween.IsTweening(scroll)) {
                    return;
                }

                // Input on the group stays blocked until the tween finishes, when OnComplete turns
                // it back on.
                _animationGroup.blocksRaycasts = false;

                float parentHeight = _hidePanelRect.parent.transform.GetRectTransform().rect.height;
                // 90 units of the viewport's parent height are left out of the usable height.
                float viweportHeight = scroll.transform.parent.GetRectTransform().rect.height - 90f;

                // Scrolls to the top when the content has moved down more than the usable height
                // divided by 1.7, otherwise scrolls down by one usable height. Example: parent
                // 2000, usable 800, position 0.5 means 1000 scrolled, which is above 470, so it
                // goes to 1. At 0.9 only 200 are scrolled, so it goes to 1 - 0.4 = 0.6.
                bool show = (1f - scroll.normalizedPosition.y) * parentHeight > viweportHeight / 1.7f;

                scroll.DOVerticalNormalizedPos(show ? 1f : 1f - Math.Min(1, viweportHeight / parentHeight), _duration).SetEase(Ease.OutCirc).OnComplete(() =>
                {
                    _animationGroup.blocksRaycasts = true;
				});
            }
        }


        /// <summary>
        /// Saves the train slider value as history data, which ActivateCore reads back, then
        /// removes the handlers it added.
        /// </summary>
        protected override void DeactivateCore() {
            Game.UI.Manager.SetHistoryData(_trainSlider.Value);
            _trainSlider.OnValueChanged -= OnTrainCountChanged_RebindCountable;
            _dismissSlider.OnValueChanged -= OnDismissCountChanged_RebindDismissed;
            Game.Audio.Stop(AudioId.WavesTheme);
        }

        public override void PopupWillShown() {
            Game.Audio.Stop(AudioId.WavesTheme);
        }
        #endregion

        #region RebindHandlers
        /// <summary>
        /// Revalidates for the new count before raising the cost and requirement properties, since
        /// they all read _validationResult. Some names are raised as plain strings, so renaming
        /// them will not be caught by the compiler.
        /// </summary>
        private void OnTrainCountChanged_RebindCountable(ulong count, long delta, SmartSlider owner) {
            UpdateValidate();
            RaisePropertyChanged(nameof(TrainGoldCostText));
            RaisePropertyChanged(nameof(TrainTimeCost));
            RaisePropertyChanged("MaxBuyCountText");
            RaisePropertyChanged(nameof(Requirements));
            RaisePropertyChanged("CanTrainByResources");
            RaisePropertyChanged("CanTrainByGold");
        }

        private void OnDismissCountChanged_RebindDismissed(ulong count, long delta, SmartSlider owner) {
            RaisePropertyChanged(nameof(CanDismiss));
        }

        /// <summary>
        /// Owned amounts change which requirements pass, so validation reruns before the
        /// requirement bindings are raised.
        /// </summary>
        private void OnInventoryChanged_UpdateReqirements(BelneVo.Flibustiers.Common.Api.InventoryItems list) {
            UpdateValidate();
            RaisePropertyChanged(nameof(Requirements));
            RaisePropertyChanged("CanTrainByResources");
            RaisePropertyChanged("CanTrainByGold");
        }

        private void UpdateValidate() {
            // Validates as many units as the train slider currently holds, at the current time.
            _validationResult = Game.RequirementsManager.ValidateCombatUnitRequirement(_unitType, _trainSlider.Value, Game.TimeSource.Now);
        }

        /// <summary>
        /// Boosts can change training capacity, so the slider is rebuilt while keeping its current
        /// value.
        /// </summary>
        private void OnBoostsBagChanged_UpdateTrainState(BelneVo.Flibustiers.Common.Api.SimpleBoostsList boosts)
        {
            InitTrainSlider(_trainSlider.Value);
            RaisePropertyChanged(nameof(TroopTabStates));
        }

        private void OnArmyChanged_UpdateArmyState(BelneVo.Flibustiers.Common.Api.CityArmyChangedNotification notification) {
            ulong amountInCity = Game.State.UserArmy.GetAmountInCity(_unitType);
            // Leaves the tab when the last stationed unit is gone while dismissing, since there is
            // nothing left to dismiss.
            if (amountInCity <= 0 && _troopTabState == TroopTabState.Dismiss) {
                Game.UI.Manager.Back();
                return;
            }

            // The dismiss slider is rebuilt for the new city amount, then given back the value it
            // held before.
            ulong oldValue = _dismissSlider.Value;
            _dismissSlider.Init(amountInCity, 0, 0, 0);
            _dismissSlider.SetupValue(oldValue, true);

            if (_troopTabState == TroopTabState.Dismiss) {
                _troopItem.Initialize(_unitType, (CityTroop?.Amount ?? 0), true);
            } else {
                _troopItem.Initialize(_unitType, Game.State.UserArmy.GetTotalAmount(_unitType), true);
            }

            // A beasts training start counts the same as a troops training start.
            if ((notification.Action == BelneVo.Flibustiers.Common.Api.UserArmyStateChangeType.COMBAT_UNIT_TRAINING_STARTED ||
                notification.Action == BelneVo.Flibustiers.Common.Api.UserArmyStateChangeType.COMBAT_UNIT_TRAINING_STARTED_BY_PROXY) &&
                IsTraining && _troopTabState != TroopTabState.Dismiss && _troopTabState != TroopTabState.Info) {
                _trainingTimer.Initialize(Descriptor.UnitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts ? BelneVo.Flibustiers.Common.Api.TimerKind.BeastsTrainTimer : BelneVo.Flibustiers.Common.Api.TimerKind.TrainTimer);
                _troopTabState = TroopTabState.IsTraining;
            }

            // Returns to training mode only once no queue holds this unit anymore.
            if ((notification.Action == BelneVo.Flibustiers.Common.Api.UserArmyStateChangeType.COMBAT_UNIT_TRAINING_COMPLETED ||
                notification.Action == BelneVo.Flibustiers.Common.Api.UserArmyStateChangeType.COMBAT_UNIT_TRAINING_COMPLETED_BY_PROXY) &&
                _troopTabState == TroopTabState.IsTraining && !IsTraining) {
                _troopTabState = TroopTabState.OpenedForTrain;
            }

            // Rebuilt last, so capacity reflects the new army and the new state is in place before
            // TroopTabStates is raised.
            InitTrainSlider(_trainSlider.Value);
            RaisePropertyChanged("InStock");
            RaisePropertyChanged(nameof(TroopTabStates));
            return;
        }
        #endregion

        #region Logic
        /// <summary>
        /// Resets the slider to zero first, so with no capacity it stays at zero. With capacity it
        /// defaults to the most units the owned resources pay for, capped by capacity, unless
        /// lastValue is non-zero.
        /// </summary>
        private void InitTrainSlider(ulong lastValue = 0) {
            ulong maxCount = CountTrainCapacity();
            _trainSlider.Init(0, 0, 0, 0);

            if (maxCount > 0) {
                // Validated for a single unit to get the per-unit resource price.
                ValidationResult res = Game.RequirementsManager.ValidateCombatUnitRequirement(_unitType, 1, Game.TimeSource.Now);
                ulong minValue = CountTrainCapacity();
                res.ResourcePrice.Items.ForEach(item => {
                    InventoryItem requiredItem = Game.State.Inventory.GetEx(item.Itemid);
                    // Any zero-cost resource is skipped, which avoids dividing by zero.
                    if (item.Count == 0) {
                        return;
                    }
                    // Example: 1234 owned at 10 each gives 123; with capacity 500 the default
                    // becomes 123. Owning less than one unit's cost makes it 0.
                    double canBuy = Math.Floor((float)requiredItem.Count / item.Count);
                    if (minValue > canBuy) {
                        minValue = Convert.ToUInt64(canBuy);
                    }
                });

                _trainSlider.Init(maxCount, 1, 1, lastValue == 0 ? minValue : lastValue);
                // Regained capacity clears the no-space state.
                if (_troopTabState == TroopTabState.NoSpaceForBeasts) {
                    _troopTabState = TroopTabState.OpenedForTrain;
                }
            } else {
                // Only beasts in training mode switch to NoSpaceForBeasts when capacity is zero;
                // other kinds and states keep their state.
                if (_troopTabState == TroopTabState.OpenedForTrain && _unitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts) {
                    _troopTabState = TroopTabState.NoSpaceForBeasts;
                }
            }
        }

        /// <summary>
        /// Sends the dismiss request for the slider's amount only when that amount is non-zero.
        /// </summary>
        public void Dismiss() {
            if (!CanDismiss) {
                return;
            }
            InputEventScript.DismissRequest(Descriptor.UnitType, _dismissSlider.Value);
        }

        /// <summary>
        /// A busy queue of the matching kind sends no request: it shows that queue in a popup and
        /// calls the callback at once. Otherwise the request is sent with the callback and
        /// analytics are logged.
        /// </summary>
        public void TrainForResources(Action callback) {
            if (Descriptor.UnitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts) {
                if (!Game.State.UserArmy.IsBeastsTrainQueueEmpty()) {
                    UnitsProcessInfoContent.Data data = new UnitsProcessInfoContent.Data {
                        Description = ScriptLocalization.units_training_description,
                        TimerId = Game.Timers.GetTimerInfo(BelneVo.Flibustiers.Common.Api.TimerKind.BeastsTrainTimer).Id,
                        Troops = Game.State.UserArmy.BeastTraining
                    };
                    Game.UI.OpenPopup(PopupId.UnitsProcessInfoPopUp, data);
                    if (callback != null) {
                        callback();
                    }
                } else {
                    InputEventScript.BeastTrainRequest(Descriptor.UnitType, _trainSlider.Value, ActionKind.ForResources, callback);
                    SendAnalytics(Descriptor.UnitType, _trainSlider.Value, ActionKind.ForResources);
                }
            } else {
                if (!Game.State.UserArmy.IsTrainQueueEmpty()) {
                    UnitsProcessInfoContent.Data data = new UnitsProcessInfoContent.Data {
                        Description = ScriptLocalization.units_training_description,
                        TimerId = Game.Timers.GetTimerInfo(BelneVo.Flibustiers.Common.Api.TimerKind.TrainTimer).Id,
                        Troops = Game.State.UserArmy.Training
                    };
                    Game.UI.OpenPopup(PopupId.UnitsProcessInfoPopUp, data);
                    if (callback != null) {
                        callback();
                    }
                } else {
                    InputEventScript.TrainRequest(Descriptor.UnitType, _trainSlider.Value, ActionKind.ForResources, callback);
                    SendAnalytics(Descriptor.UnitType, _trainSlider.Value, ActionKind.ForResources);
                }
            }
        }

        /// <summary>
        /// Unlike TrainForResources, this sends the request without checking whether the queue is
        /// busy; analytics are logged for both kinds.
        /// </summary>
        public void TrainForGold(Action callback) {
            if (Descriptor.UnitType.Kind == BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts) {
                InputEventScript.BeastTrainRequest(Descriptor.UnitType, _trainSlider.Value, ActionKind.ForGold, callback);
            } else {
                InputEventScript.TrainRequest(Descriptor.UnitType, _trainSlider.Value, ActionKind.ForGold, callback);
            }
            SendAnalytics(Descriptor.UnitType, _trainSlider.Value, ActionKind.ForGold);
        }

        private void SendAnalytics(BelneVo.Flibustiers.Common.Api.CombatUnitType troop, ulong amount, ActionKind actionKind) {
            AnalyticsContext.LogArmyEvent("E_ArmyTrain", amount, troop.Kind, troop.GetTier(), actionKind);
        }
        #endregion

        #region List setups
        /// <summary>
        /// Reused widgets (isNew false) are updated with SetupRequirement instead of being
        /// initialised again.
        /// </summary>
        public void SetupRequirement(GameObject gObj, object data, bool isNew) {
            GenericRequirementItemWidget widget = gObj.GetComponent<GenericRequirementItemWidget>();

            if (isNew) {
                widget.InitRequirement((InventoryItem)data);
            } else {
                widget.SetupRequirement((InventoryItem)data);
            }
        }
        #endregion

        /// <summary>
        /// Sets the value and rebinds the slider's own bindings; the slider's value change handler
        /// may also fire here.
        /// </summary>
        public void SetTrainSliderValue(ulong value) {
            _trainSlider.SetupValue(value, true);
            _trainSlider.MakeBindReadyAndRebindAll();
        }

        public void SetupModifierItem(GameObject gObj, object data, bool isNew) {
            var item = (BelneVo.Flibustiers.Common.Api.UnitKindModificator)data;
            gObj.GetComponent<ModifierItem>().Init(item);
        }

        #region DebugButtons
        public void OpenTroopSkinTab() {
        }

        public void OpenMenagerie() {
            Game.UI.GetTab<GeneralInfoTab>(WindowId.Menagerie).Open(BelneVo.Flibustiers.Common.Api.BuildingType.Menagerie);
        }

        /// <summary>
        /// With a troop of this unit in the city, the tab reopens itself in dismiss mode. Otherwise
        /// it opens the troops staff tab filtered to Beasts, whatever this unit's kind.
        /// </summary>
        public void OpenStaff() {
            if (CityTroop != null) {
                Game.UI.GetTab<CombatUnitInfo>(WindowId.CombatUnitInfo).OpenForDismiss(_unitType);
            } else {
                Game.UI.GetTab<Staff_TroopsTab>(WindowId.CombatUnitDismiss).Open(BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts);
            }
        }
        #endregion

        /// <summary>
        /// Non-beasts get the train capacity value raised by the queue-size percent boost. Beasts
        /// get the free beast space divided by the unit's Size, clamped to zero and capped by the
        /// beasts train capacity. Example: space 100, used 70, size 4 gives 7.5, and with a cap of
        /// 10 the result truncates to 7.
        /// </summary>
        private ulong CountTrainCapacity() {
            if (Descriptor.UnitType.Kind != BelneVo.Flibustiers.Common.Api.CombatUnitKind.Beasts) {
                return Game.State.BoostsBag.IncreaseByPercent(Game.State.BoostsBag.GetCurrentValue(BelneVo.Flibustiers.Common.Api.BoostKind.TrainCapacityValue), BelneVo.Flibustiers.Common.Api.BoostKind.UnitsTrainQueueSizePercent);
            } else {
                ulong zooCapacity = Game.State.BoostsBag.GetCurrentValue(BelneVo.Flibustiers.Common.Api.BoostKind.BeastsMaxAliveNumberValue);
                float maxCount = Mathf.Max(0, (1f * zooCapacity - BeastsSizeSum) / Descriptor.Size);
                return (ulong)Mathf.Min(maxCount, Game.State.BoostsBag.GetCurrentValue(BelneVo.Flibustiers.Common.Api.BoostKind.BeastsTrainCapacityValue));
            }
        }

        /// <summary>
        /// Does nothing before any validation result exists; otherwise it opens the shop only for
        /// items owned in smaller amounts than the price needs.
        /// </summary>
        public void OpenShopForResources() {
            if (_validationResult == null || _validationResult.ResourcePrice == null) {
                return;
            }
            var neededItems = _validationResult.ResourcePrice.Items.Where(requirement => Game.State.Inventory.Get(requirement.Itemid) < requirement.Count).ToList();
            if (neededItems.Count > 0) {
                Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(neededItems);
            }
        }

        /// <summary>
        /// Only the train slider is made non-interactive; the buttons and the dismiss slider stay
        /// as they are.
        /// </summary>
        public void LockForTutorial()
        {
            _trainSlider.SetInteractable(false);
        }

        /// <summary>
        /// The payload that the Open and Show methods pass to ActivateCore: which unit to show and
        /// which state to start in.
        /// </summary>
        private class TroopTabData
        {
            public BelneVo.Flibustiers.Common.Api.CombatUnitType UnitType;
            public TroopTabState State;
        }

        /// <summary>
        /// Info is changed to OpenedForTrain on activation unless the unit is locked by research;
        /// IsTraining and NoSpaceForBeasts are only set by the code above, never passed in by the
        /// Open methods.
        /// </summary>
        private enum TroopTabState
        {
            Info = 0,
            OpenedForTrain = 1,
            IsTraining = 2,
            Dismiss = 3,
            NoSpaceForBeasts = 4,
        }
    }
}
