/*
 * Placeholder clan wars button that opens an OK popup with a localized coming-soon title and text.
 * It is hidden if a tutorial is in progress at initialization, and EventIsActive is always true.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using UnityEngine;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
	public class HudButtonClanWarsComingSoon : AHudControl
	{
		[Bindable]
		private bool ShowClanWars => !Game.TutorialManager.TutorialInProgress;

		[Bindable]
		private bool EventIsActive => true;

		protected override void OnInitialize()
		{
			// Visibility is checked only here, so a later tutorial change does not toggle it
			// again.
			CheckVisibility();
			MakeBindReadyAndRebindAll();
		}

		private void CheckVisibility()
		{
			this.gameObject.SetActive(ShowClanWars);
		}

		public void OpenClanWars()
		{
			Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
			{
				Title = ScriptLocalization.CvCComingSoonPopUp_Title,
				Content = ScriptLocalization.CvCComingSoonPopUp_Desc
			});
		}
	}
}
