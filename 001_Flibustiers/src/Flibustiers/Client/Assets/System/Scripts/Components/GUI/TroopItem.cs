/*
 * Displays one combat unit type in a list or card: its name, tier, icons, stats, count, and
 * whether it is locked or in training. All of these are bindable members computed on read from the
 * stored unit type and count. An Initialize overload stores the data, prepares the upgrade
 * material and training timer, then rebinds every property. The Open methods send taps to the
 * combat unit info or skin windows for the same unit type.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.Scripts.Enums;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class TroopItem : APropertyBindableBehaviour, ITutorialValueObject
    {
        [SerializeField]
        private TimerWidget _trainingTimer = null;
        [SerializeField]
        private Image _upgradeEffect = null;

        protected CombatUnitType _unitType;
        /// <summary>
        /// Null means the amount is unknown; Count then shows "?" and YouHaveCount an empty string.
        /// </summary>
        protected ulong? _count;
        protected bool _isPlayerTroop;
        private Material _upgradeMaterial;

        [Bindable]
        public string Name => _unitType.GetLocalizedName();
        
        [Bindable]
        private string Tier
        {
            get
            {
                int tier;
                return _unitType.TryGetTier(out tier) ? string.Format(ScriptLocalization.Get("UnitsTier"), tier) : string.Empty;
            }
        }

        [Bindable(ReturnType = typeof(CombatUnitTier))]
        public Enum UnitTier => (CombatUnitTier)(_unitType?.GetTier() ?? 0);
        
        [Bindable]
        public AsyncSprite Icon => IconPreloader.LoadIcon(_unitType);
        
        [Bindable]
        public AsyncSprite IconPreview => IconPreloader.LoadIcon(_unitType, true);

        [Bindable]
        public AsyncSprite BigIcon => IconPreloader.LoadBigIcon(_unitType);
        
        [Bindable]
        public string Description => _unitType.GetLocalizedDescription();

        [Bindable]
        public bool Locked => Game.RequirementsManager.ValidateCombatUnitRequirement(_unitType, 0, Game.TimeSource.Now).FailedRequirements
            .Any(r => r is ResearchRequirement);

        /// <summary>
        /// The localization key is the unit kind followed by "_name".
        /// </summary>
        [Bindable]
        public string Type => (ScriptLocalization.Get($"{_unitType.Kind}_name"));

        [Bindable]
        public string AttackValue => Game.Data.GetDescriptorForCombatUnit(_unitType).Attack.ToCommaString();

        [Bindable]
        public string DefenceValue => Game.Data.GetDescriptorForCombatUnit(_unitType).Defence.ToCommaString();

        [Bindable]
        public string HealthValue => Game.Data.GetDescriptorForCombatUnit(_unitType).Health.ToCommaString();

        [Bindable]
        public virtual string Count => _count == null ? "?" : _count.Value.ToCommaString();

        [Bindable]
        private string YouHaveCount => _count == null ? string.Empty : string.Format(ScriptLocalization.Get("YouHave"), _count.Value.ToCommaString());

        [Bindable(ReturnType =  typeof(CombatUnitKind))]
        public Enum UnitKind => _unitType.Kind;

        [BindableDesc("Size: {0}")]
        [Bindable]
        public string Size(string localeID)
        {
            var size = Game.Data.GetDescriptorForCombatUnit(_unitType).Size;
            return string.Format(ScriptLocalization.Get(localeID), size);
        }

        [Bindable]
        private bool IsPlayerTroop => _isPlayerTroop;

        [Bindable]
        public bool IsTraining => (!Game.State.UserArmy.IsTrainQueueEmpty() || !Game.State.UserArmy.IsBeastsTrainQueueEmpty()) &&
            (Game.State.UserArmy.Training.Exists(troop => troop.CombatUnitType.Equals(_unitType)) ||
             Game.State.UserArmy.BeastTraining.Exists(troop => troop.CombatUnitType.Equals(_unitType)));

	    /// <summary>
	    /// Fields are set before SetProgress and the rebind, because IsTraining and every bindable
	    /// read them.
	    /// </summary>
	    public void Initialize(CombatUnitType unitType, ulong? count, bool isPlayerTroop = true)
        {
            _unitType = unitType;
            _count = count;
            _isPlayerTroop = isPlayerTroop;

	        SetProgress();
	        MakeBindReadyAndRebindAll();
        }
        
        public void Initialize(Troop item, bool isPlayerTroop = true)
        {
            _unitType = item.CombatUnitType;
            _count = item.Amount;
            _isPlayerTroop = isPlayerTroop;

	        SetProgress();
	        MakeBindReadyAndRebindAll();
        }
        
        protected void SetProgress()
        {
            // Gives this item its own copy of the effect material once, so later changes to it do
            // not alter other Images sharing the original material.
            if (_upgradeEffect != null && _upgradeMaterial == null)
            {
                _upgradeMaterial = new Material(_upgradeEffect.material);
                _upgradeEffect.material = _upgradeMaterial;
            }

            // The timer is set up only if this unit is training at initialization time.
            if (IsTraining && _trainingTimer != null)
            {
                _trainingTimer.Initialize(TimerKind.TrainTimer);
            }
        }

        public void OpenInfo()
        {
            Game.UI.GetTab<CombatUnitInfo>(WindowId.CombatUnitInfo).OpenInfo(_unitType);
        }

        public void OpenWithDismiss()
        {
            Game.UI.GetTab<CombatUnitInfo>(WindowId.CombatUnitInfo).OpenForDismiss(_unitType);
        }

        public void OpenTrainTab()
        {
            // A research-locked unit cannot be trained, so the info view opens instead.
            if (Locked)
            {
                OpenInfo();
            }
            else
            {
                Game.UI.GetTab<CombatUnitInfo>(WindowId.CombatUnitInfo).OpenForTrain(_unitType);
            }
        }

        public void OpenSkin()
        {
            Game.UI.GetTab<CombatUnitSkinTab>(WindowId.CombatUnitSkin).Open(_unitType);
        }

		object ITutorialValueObject.GetTutorialValue()
        {
            // Yields the unit's name, or an empty string before initialization.
            return _unitType == null ? string.Empty : _unitType.Name;
        }
    }
}
