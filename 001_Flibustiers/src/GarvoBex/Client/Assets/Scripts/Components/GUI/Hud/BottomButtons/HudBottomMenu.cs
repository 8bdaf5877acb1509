/*
 * Bottom-bar button that opens the menu tab at index 0; nothing on it is bound, so OnInitialize is
 * empty.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.BottomButtons
{
	public class HudBottomMenu : AHudControl
	{
		protected override void OnInitialize()
		{
		}

		public void OpenMenu()
		{
			Game.UI.GetTab<MenuTab>(WindowId.MenuUIController, 0).Open();
		}
	}
}
