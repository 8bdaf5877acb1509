/*
 * Alliance help button visible only while the help count is above zero, with the count bound as
 * text. Help-count changes and being expelled from the alliance both rerun the visibility check
 * and rebind.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
	public class HudButtonAllianceHelp : AHudControl
	{
		[Bindable]
		private bool ShowAllianceHelpButton => Game.State.AlliancesManager.CurrentNumberOfAllinaceHelp > 0;

		[Bindable]
		private string NumberOfAllianceHelp => Game.State.AlliancesManager.CurrentNumberOfAllinaceHelp.ToString();

		protected override void OnInitialize()
		{
			// Applied up front, so the button starts hidden when there is nothing to help.
			CheckVisibility();
			Game.State.AlliancesManager.SubscribeNumberOfHelpChanged(_lifetime, delegate
			{
				OnHelpChanged();
			});
			Game.State.AlliancesManager.SubscribeOnExpelFromAlliance(_lifetime, OnHelpChanged);
			MakeBindReadyAndRebindAll();
		}

		private void OnHelpChanged()
		{
			CheckVisibility();
			RebindAll();
		}

		private void CheckVisibility()
		{
			this.gameObject.SetActive(ShowAllianceHelpButton);
		}

		public void OpenAllianceHelp()
		{
			Game.UI.GetTab<Alliance_HelpUpgradeTab>(WindowId.AllianceHelpUpgrade, 0).Open();
		}
	}
}
