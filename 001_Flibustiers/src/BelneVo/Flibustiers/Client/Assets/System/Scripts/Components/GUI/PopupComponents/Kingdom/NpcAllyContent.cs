/*
 * Popup content for an allied NPC map object. Show takes a KingdomLocation, looks up that grid
 * cell in the current kingdom and stores its object, and two bound flags choose between a warning
 * and an actions panel. SendReinforcement opens the army chooser for the current campaign act.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using I2.Loc;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
	public class NpcAllyContent : MapObjectPopupContent
	{
        /// <summary>
        /// True only when a cell object exists and it is not the player's own NPC. With no object,
        /// both this flag and ShowActionsPanel are false.
        /// </summary>
        [Bindable]
        bool ShowWarning { get { return _cellObj != null && !_cellObj.IsMyNpc; } }

        [Bindable]
        bool ShowActionsPanel { get { return _cellObj != null && _cellObj.IsMyNpc; } }

		protected override void Show(object data)
		{
			if (!(data is KingdomLocation))
				return;

			base.Show(data);

			_location = (KingdomLocation) data;
            _cellObj = null;
            var cell = State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            if (cell != null)
                _cellObj = cell.Data;
			MakeBindReadyAndRebindAll();
		}

		public void SendReinforcement()
		{
			// Stops before opening the chooser when the city holds no troops, and shows a message
			// instead.
			if (State.UserArmy.GetAmountInCityTotal() <= 0)
			{
				UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
				{
                    Content = ScriptLocalization.not_enough_army,
				});
				return;
			}

            // The request names only the act and carries no quest id.
            var req = new CampaignActOrQuestRequest { ActId = State.CampaignManager.CurrentAct.ActId };
            var quest = State.CampaignManager.CurrentAct;
            // Caps the sendable amount at the points the current act still needs, e.g. goal 500
            // with 320 done allows 180; if points reach or exceed the goal the cap is 0.
            UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenCampaignSpendArmy(_location, req, quest.CurrentPoints >= quest.Goal ? 0UL : (ulong)(quest.Goal - quest.CurrentPoints));
		}
	}
}
