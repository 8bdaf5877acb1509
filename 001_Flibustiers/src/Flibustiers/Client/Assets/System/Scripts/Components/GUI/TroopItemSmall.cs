/*
 * Compact variant of TroopItem that adds a bindable active flag and sends taps to the barracks
 * window instead of the combat unit info window.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class TroopItemSmall : TroopItem
    {
        private bool _isActive;

        [Bindable]
        private bool IsActive => _isActive;

		/// <summary>
		/// These overloads set _isActive and leave _isPlayerTroop unchanged, which is false on a
		/// fresh instance.
		/// </summary>
		public void Initialize(CombatUnitType unitType, ulong? count, bool isActive = true)
        {
            _unitType = unitType;
            _count = count;
            _isActive = isActive;

	        SetProgress();
	        MakeBindReadyAndRebindAll();
        }

        public void Initialize(Troop item, bool isActive = true)
        {
            _unitType = item.CombatUnitType;
            _count = item.Amount;
            _isActive = isActive;

	        SetProgress();
	        MakeBindReadyAndRebindAll();
        }

        /// <summary>
        /// Declared with new, so these methods hide the base ones only for calls through a
        /// TroopItemSmall reference; through a TroopItem reference the combat unit info window
        /// still opens.
        /// </summary>
        public new void OpenInfo()
        {
            // Each method fetches the barracks tab with index 1 and forwards the unit type.
            Game.UI.GetTab<TroopsStandaloneTab>(WindowId.BarracksWide, 1).OpenInfo(_unitType);
        }

        public new void OpenWithDismiss()
        {
            Game.UI.GetTab<TroopsStandaloneTab>(WindowId.BarracksWide, 1).OpenForDismiss(_unitType);
        }

        public new void OpenTrainTab()
        {
            if (Locked)
            {
                OpenInfo();
            }
            else
            {
                Game.UI.GetTab<TroopsStandaloneTab>(WindowId.BarracksWide, 1).OpenForTrain(_unitType);
			}
        }

        public new void OpenSkin()
        {
            Game.UI.GetTab<CombatUnitSkinTab>(WindowId.CombatUnitSkin).Open(_unitType);
        }
    }
}
