/*
 * Daily bonus button visible only while a free chest can be claimed, with the time to the next
 * chest bound as text. Chest state changes rebind, then recheck visibility.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using UnityEngine;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
	public class HudButtonDailyBonus : AHudControl
	{
		[Bindable]
		private string DailyBonusTimer => Game.State.GachaChestManager.TimeToNewFreeChest;

		[Bindable]
		private bool ShowDailyBonusTimer => !Game.State.GachaChestManager.CanClaimChest;

		protected override void OnInitialize()
		{
			OnDailyBonusChanged();
			Game.State.GachaChestManager.ListenGachaChestStateChanged(_lifetime, delegate
			{
				OnDailyBonusChanged();
			});
			MakeBindReadyAndRebindAll();
		}

		private void OnDailyBonusChanged()
		{
			RebindAll();
			CheckVisibility();
		}

		private void CheckVisibility()
		{
			// ShowDailyBonusTimer is true while no chest can be claimed, so the button hides
			// exactly then.
			this.gameObject.SetActive(!ShowDailyBonusTimer);
		}

		public void OpenDailyBonus()
		{
			Game.UI.GetTab<DailyBonusTab>(WindowId.DailyBonus, 0).Open();
		}
	}
}
