/*
 * Slider row for choosing an amount of one troop type. It binds the unit's localized name, icon
 * and tier from the held Troop and sets up the underlying SmartSlider with the troop's Amount.
 * Init starts the slider fresh, while Setup replaces the troop and passes the slider's current
 * Value along.
 */
using UnityEngine;
using UnityEngine.UI;
using BelneVo.Flibustiers.Client;
using BelneVo.Flibustiers.Common.Api;
using System;
using Flibustiers.Client.Assets.Scripts.Enums;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.Assets.System.Core.Extensions;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class TroopSelectItem : SmartSlider  
    {
        bool isSliderEnabled = true;
        Troop _troop;

        [Binding.Bindable]
        public string Name => _troop == null ? string.Empty : _troop.CombatUnitType.GetLocalizedName();

        [Binding.Bindable]
        public AsyncSprite Icon => IconPreloader.LoadIcon(UnitType);

        [Binding.Bindable(ReturnType = typeof(CombatUnitTier))]
        public Enum Tier => (CombatUnitTier)(_troop == null ? 0 : _troop.CombatUnitType.GetTier());
        
        [Binding.Bindable]
        public bool EnableSlider
        {
            get
            {
                return isSliderEnabled;
            }
            set
            {
                isSliderEnabled = value;
            }
        }

        public CombatUnitType UnitType
        {
            get
            {
                return _troop.CombatUnitType;
            }
        }

        public void Init(Troop troop)
        {
            _troop = troop;
            Init(_troop.Amount);
        }
        public void Setup(Troop troop)
        {
            _troop = troop;
            // Passes the current slider Value as currentValue, so the selected amount carries over
            // when the troop is replaced.
            Init(_troop.Amount, currentValue: Value);
        }
    }
}
