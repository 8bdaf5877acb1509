/*
 * Alliance hall button shown while a shield event exists, with a countdown to the event's finish
 * and a shield flag. Visibility comes from toggling the GameObject. This happens at initialization
 * and again when the calendar or hall manager initializes or hall states change, and each of those
 * is followed by a rebind.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
	public class HudButtonAllianceHalls : AHudControl
	{
		[Bindable]
		private bool ShowAllianceHall
		{
			get
			{
				CalendarItemData shieldEvent = Game.State.EventsCalendarManager.GetShieldEvent();
				if (shieldEvent == null)
				{
					return false;
				}
				// Remaining time is the event's finish ticks minus the current UTC ticks.
				TimeSpan timeSpan = new TimeSpan(shieldEvent.FinishTime()) - new TimeSpan(DateTime.UtcNow.Ticks);
				if (shieldEvent.CurrentAllianceHallState == (int)AllianceHallState.BattleForHonor)
				{
					// During BattleForHonor the button appears only when less than one whole day
					// remains: 1 day 3 hours left hides it, 23 hours shows it.
					return timeSpan.Days < 1;
				}
				return true;
			}
		}

		[Bindable]
		private string AllianceHallsTimer
		{
			get
			{
				CalendarItemData shieldEvent = Game.State.EventsCalendarManager.GetShieldEvent();
				if (shieldEvent == null)
				{
					return string.Empty;
				}
				TimeSpan timeSpan = new TimeSpan(shieldEvent.FinishTime()) - new TimeSpan(DateTime.UtcNow.Ticks);
				return timeSpan.ToTimerStr(true);
			}
		}

		[Bindable]
		private bool IsAllianceHallShielded => Game.State.AllianceHallManager.ShieldIsUp();

		protected override void OnInitialize()
		{
			// Checked before subscribing, so the current state applies even if no event fires.
			CheckVisibility();
			Game.State.EventsCalendarManager.SubscribeOnManagerInitedAction(_lifetime, delegate
			{
				OnAHChanged();
			});
			Game.State.AllianceHallManager.SubscribeOnManagerInitedAction(_lifetime, delegate
			{
				OnAHChanged();
			});
			Game.State.AllianceHallManager.SubscribeOnAHStatesChanged(_lifetime, delegate
			{
				OnAHChanged();
			});
			MakeBindReadyAndRebindAll();
		}

		private void CheckVisibility()
		{
			this.gameObject.SetActive(ShowAllianceHall);
		}

		private void OnAHChanged()
		{
			CheckVisibility();
			RebindAll();
		}

		public void OpenAllianceHalls()
		{
			Game.UI.GetTab(WindowId.AllianceHallList, 0).Open();
		}
	}
}
