/*
 * Troops button whose bound _canOpenTroops flag tracks whether the city has a Barracks above level
 * 0; each city cell change triggers a rebind.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.BottomButtons
{
	public class HudBottomTroops : AHudControl
	{
		[Bindable]
		private bool _canOpenTroops => CanOpenBarracks();

		protected override void OnInitialize()
		{
			Game.State.City.ListenCityCellChange(_lifetime, delegate
			{
				RebindAll();
			});
			MakeBindReadyAndRebindAll();
		}

		private bool CanOpenBarracks()
		{
			// A null cell id means no Barracks exists, which gives false; otherwise the
			// highest-level Barracks decides.
			CityCellId cellIdOfMaxLevelBuilding = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Barracks);
			if (cellIdOfMaxLevelBuilding != null)
			{
				return Game.State.City.GetCell(cellIdOfMaxLevelBuilding).Building.Level > 0;
			}
			return false;
		}

		public void OpenTroops()
		{
			Game.UI.GetTab(WindowId.Troops, 0).Open();
		}
	}
}
