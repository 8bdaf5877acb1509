/*
 * Popup content that gates moving the city to a chosen KingdomLocation. The first Show builds
 * three restriction rows, each checking marches, stationed reinforcements or onslaught timers.
 * Every Show subscribes to march and reinforcement changes and sets CanMove only when all checks
 * pass. Onslaught timers are read only when a Show or one of those events calls UpdateState.
 * MoveCity disables the button and sends the move request, then either closes all UI on success or
 * shows the error and re-evaluates.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
	public class MoveCityRestrictionsContent : PopupContent
	{
        [SerializeField] Transform _restrictionPanel;
        [SerializeField] GameObject _restrictionItem;

        List<RestrictionItem> _restrictonItems;

        bool _canMove;

        [Bindable]
        bool CanMove
        {
            get { return _canMove; }
            set
            {
                // Raises the change only when the value actually differs, so repeated UpdateState
                // calls do not rebind the button.
                if (_canMove != value)
                {
                    _canMove = value;
                    RaisePropertyChanged("CanMove");
                }
            }
        }

		KingdomLocation _location;

		protected override void Show(object data)
		{
			base.Show(data);

			// base.Show has already run for any data; only a KingdomLocation goes on to set the
			// target and subscribe.
			if (!(data is KingdomLocation))
				return;
			
            _location = (KingdomLocation) data;

            // Rows are created once per component and reused on later Shows. Each Init returns its
            // item, so it can sit inside the list initializer.
            if (_restrictonItems == null)
            {
                _restrictonItems = new List<RestrictionItem>
                {
                    CreateRestrictionItem().Init("NoArmyOutsideRestriction", () => !Game.State.MapManager.Context.UserMarches.Any()),
                    CreateRestrictionItem().Init("NoReinforcementInTownRestriction", () => Game.State.ReinforcementManager.StationedReinforcementsCount <= 0),
                    CreateRestrictionItem().Init("NoOnslaughtRestriction", () => !Timers.GetAllTimers().Any(timer => timer.TimerKind == TimerKind.SustainedAttackTimer)),
                };
            }

			Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(LifetimeDefinition.Lifetime, OnMarchChanged);
            Game.State.ReinforcementManager.ListenStationedReinforcementsChange(LifetimeDefinition.Lifetime, OnReinforcementChanged);
            UpdateState();
		}

        void OnMarchChanged(MarchInfo march)
        {
            // Only changes to the player's own marches trigger a recheck.
            if (Game.State.MapManager.Context.UserMarches.IsPlayerMarch(march.MarchId))
                UpdateState();
        }

        void OnReinforcementChanged()
        {
            UpdateState();
        }

        RestrictionItem CreateRestrictionItem()
        {
            // Clones the template, activates it and parents it under the panel, then resets
            // localScale to one after reparenting.
            var item = Instantiate(_restrictionItem);
            item.SetActive(true);
            item.transform.SetParent(_restrictionPanel);
            item.transform.localScale = Vector3.one;
            return item.GetComponent<RestrictionItem>();
        }

        void UpdateState()
        {
            // All returns true for an empty list, and a single failing check makes CanMove false.
            // Every row is then rebound, so its own mark shows its checker's current result.
            CanMove = _restrictonItems.All(item => item.CompleteRestriction);
            _restrictonItems.ForEach(x => x.MakeBindReadyAndRebindAll());
        }

		public void MoveCity()
		{
            // Disabled while the request is pending, so the button cannot send a second move.
            CanMove = false;
			Game.State.MapManager.Context.UserKingdom.MoveCity(_location).Then(ans =>
            {
                if (ans.Result)
                {
                    // A destroyed Unity object compares false, so UI is closed only if this popup
                    // still exists when the answer arrives.
                    if (this)
                        UI.Manager.CloseAll();
                }
                else
                {
                    UI.Manager.ShowError(ans.ErrorMessageId);
                    // Re-enables the button and then lets UpdateState recompute it, so it stays
                    // off if a restriction now fails.
                    CanMove = true;
                    UpdateState();
                }
            });
		}
	}
}
