/*
 * Popup content that shows how much energy is still missing. Show receives the required amount as
 * a long and subtracts the current energy count. It then either binds the shortfall with a
 * recovery time text or closes itself when nothing is missing.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using System;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
	public class RemainEnergyContent : PopupContent
	{
        int _remainEnergy;

        [Bindable]
        public string RemainEnergyText { get { return _remainEnergy.ToString(); } }
        [Bindable]
        public string RemainTimeText { get; set; }

		protected override void Show(object data)
		{
            if (!(data is long))
                return;
            var remainEnergy = (long) data;
            // Clamped at zero: needing 50 with 30 in stock gives 20, and needing 50 with 60 in
            // stock gives 0.
            _remainEnergy = Mathf.Max((int)(remainEnergy - (long) Game.State.Inventory.Energy.Count), 0);
            // The time text is left empty when no energy is missing.
            RemainTimeText = _remainEnergy > 0 ? Game.State.Hero.EnergyRecoveryTime((ulong) remainEnergy).ToTimerStr(true) : string.Empty;

			base.Show(data);

            // The popup still goes through base.Show before it closes.
            if (_remainEnergy <= 0)
                CloseSelf();
		}

        public void OpenEnergyShop()
        {
            UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(ShopKind.Energy);
		}
	}
}
