/*
 * Popup content for an NPC citadel tile. Show finds the cell object at the given KingdomLocation,
 * binds at once, and asks the server for the tile descriptor. When the reply arrives, the citadel
 * state is stored and everything is rebound. Each action method passes _location, which Show sets,
 * to the army chooser, the resource help tab or the onslaught popups, so Show must run before any
 * of them.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using I2.Loc;
using System.Linq;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
	public class NpcCitadelContent : MapObjectPopupContent
	{
        NpcCitadelState citadelState;
        /// <summary>
        /// Exposed as a base Enum with ReturnType set, so the binding knows the concrete enum type.
        /// </summary>
        [Bindable(ReturnType = typeof(NpcCitadelState))]
        global::System.Enum CitadelState { get { return citadelState; } }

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
            // Without a cell there is no object type to request, so the default state stays shown.
            if (_cellObj != null)
                Rpc.GetTileDescriptor(new TileInfo() { Location = _location, ObjectType = _cellObj.ObjectType })
                    .Then(r =>
                          {
                              // This runs only after the reply arrives, so the first bind inside
                              // Show uses whatever value citadelState held before.
                              citadelState = r.NpcCitadelState;
                              RebindAll();
                          });
			MakeBindReadyAndRebindAll();
		}

		public void SendResources()
		{
            // Takes the first active quest of kind 34 and passes its full goal to the help tab as
            // the limit. When no such quest is active, ulong.MaxValue is passed.
            var quest = State.CampaignManager.CurrentAct.ActiveQuests.FirstOrDefault(q => q.Descriptor.QuestKind == 34);
            UI.GetTab<Market_ResourcesHelpTab>(WindowId.MarketResourcesHelp).OpenForNpc(_location, quest != null ? quest.Goal : ulong.MaxValue);
		}

        public void SendReinforcement()
        {
            var quest = State.CampaignManager.CurrentAct.ActiveQuests.FirstOrDefault(q => q.Descriptor.QuestKind == 35);
            // With no active quest of kind 35, the request is null and the limit is
            // ulong.MaxValue. Otherwise the request carries both the act id and the quest id, and
            // the limit is the quest's whole goal, not what remains of it.
            var req = quest == null ? null : new CampaignActOrQuestRequest { ActId = State.CampaignManager.CurrentAct.ActId, QuestId = quest.QuestId };
            UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenCampaignSpendArmy(_location, req, quest != null ? quest.Goal : ulong.MaxValue);
		}

        public void Spy()
        {
            UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenSpy(_location);
		}

        public void JointAttack()
        {
            var inAlliance = State.AlliancesManager.UserAllianceInfo != null;
            var haveShrineOfWar = State.City.BuildingContstructed(BuildingType.ShrineOfWar);
            var hasRights = State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.HallOnslaught);
            // All three checks must hold to begin the onslaught. Otherwise the refusal popup gets
            // each flag separately, so it can show which ones failed.
            if (inAlliance && haveShrineOfWar && hasRights)
                UI.OpenPopup(PopupId.OnslaughtBeginPopup, new OnslaughtBeginContent.Data {Location = _location, isNpc = true});
            else
                UI.OpenPopup(PopupId.CantOnslaughtPopup, new CantOnslaughtContent.CantOnslaughtData
                    {
                        HaveShrineOfWar = haveShrineOfWar,
                        YouInAlliance = inAlliance,
                        HasRights = hasRights,
                        IsAllianceHallOnslaught = true
                    });
        }
    }
}
