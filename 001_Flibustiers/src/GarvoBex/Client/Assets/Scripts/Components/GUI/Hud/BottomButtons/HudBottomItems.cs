/*
 * Bottom-bar button that opens the items store tab; it has no bindings or subscriptions, so
 * OnInitialize is empty.
 */
using Flibustiers.Client.Assets.System.Core;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.BottomButtons
{
	public class HudBottomItems : AHudControl
	{
		protected override void OnInitialize()
		{
		}

		public void OpenItems()
		{
			Game.UI.GetTab<HeroStoreInventoryTab>(WindowId.ItemsStore, 0).Open();
		}
	}
}
