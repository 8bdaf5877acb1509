/*
 * Boosters shop button showing the total boost count and the active booster that finishes soonest,
 * with its timer and icon; every booster marker change rebinds all properties.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
	public class HudButtonBoostersShop : AHudControl
	{
		[Bindable]
		private bool ShowBoostCount => Game.State.Inventory.GetTotalBoostsCount() != 0;

		[Bindable]
		private string BoostCount => Game.State.Inventory.GetTotalBoostsCount().ToString();

		[Bindable]
		private bool ShowBoostTimer => Game.State.Boosters.GetMinActiveTimer() != null;

		[Bindable]
		private string BoostTimer
		{
			get
			{
				TimerInfo minActiveTimer = Game.State.Boosters.GetMinActiveTimer();
				// With no active timer the text is empty; otherwise the seconds left are formatted
				// as a timer.
				return (minActiveTimer == null) ? string.Empty : minActiveTimer.SecondsToFinish().ToTimerStr();
			}
		}

		[Bindable]
		private AsyncSprite BoostIcon
		{
			get
			{
				ActiveBoosterCardData minActiveTimerBoost = Game.State.Boosters.GetMinActiveTimerBoost();
				// With no active booster the icon is null, and ShowBoostTimer is raised again so
				// its binding re-reads the timer state.
				if (minActiveTimerBoost == null)
				{
					RaisePropertyChanged("ShowBoostTimer");
					return null;
				}
				return IconPreloader.LoadIcon(new ItemId(minActiveTimerBoost.BoosterId));
			}
		}

		private void UpdateActiveBooster(ActiveBoosterCardData changedBooster)
		{
			// The changed booster is not used: any change refreshes every bound value.
			RebindAll();
		}

		protected override void OnInitialize()
		{
			Game.State.Boosters.SubscribeMarkerChanged(_lifetime, UpdateActiveBooster);
			MakeBindReadyAndRebindAll();
		}

		public void OpenBoostersShop()
		{
			Game.UI.GetTab<BoostersShopCategoriesTab>(WindowId.BoostersShopCategories, 0).Open();
		}
	}
}
