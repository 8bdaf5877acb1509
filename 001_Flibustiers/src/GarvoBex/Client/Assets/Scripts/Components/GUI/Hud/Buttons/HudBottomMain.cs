/*
 * Main bottom button that toggles between the city and kingdom views. CurrentState is bound and
 * rebinds on every state change, so the button can reflect it.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using System;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
	public class HudBottomMain : AHudControl
	{
		[Bindable(ReturnType = typeof(GameState))]
		private Enum CurrentState => Game.Manager.CurrentState;

		protected override void OnInitialize()
		{
			Game.Manager.ListenStateChanged(_lifetime, RebindAll);
			MakeBindReadyAndRebindAll();
		}

		public void OnButtonClick()
		{
			// City goes to Kingdom, Kingdom goes to City, and KingdomsMap goes back to Kingdom;
			// other states are ignored.
			switch (Game.Manager.CurrentState)
			{
			case GameState.City:
				Game.Manager.SwitchState(GameState.Kingdom);
				break;
			case GameState.Kingdom:
				Game.Manager.SwitchState(GameState.City);
				break;
			case GameState.KingdomsMap:
				Game.Manager.SwitchState(GameState.Kingdom);
				break;
			}
		}
	}
}
