/*
 * Clan wars button shown while a tournament event exists and has not finished. Its timer counts
 * down to the next milestone of the tournament or active stage. Reading that timer also updates
 * ShowTimer, which hides the timer once the target time passes and gates opening the window.
 * Calendar initialization and calendar changes reset ShowTimer, recheck visibility and rebind.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
	public class HudButtonClanWars : AHudControl
	{
		[Bindable]
		private bool ShowClanWars
		{
			get
			{
				CalendarItemData clanWarsTournamentEvent = Game.State.EventsCalendarManager.GetClanWarsTournamentEvent();
				return clanWarsTournamentEvent != null && clanWarsTournamentEvent.CvCTournamentData.TournamentState != BelneVo.Flibustiers.Common.Api.CvCCurrentTournamentState.Finished;
			}
		}

		[Bindable]
		private string ClanWarsTimer
		{
			get
			{
				CalendarItemData clanWarsTournamentEvent = Game.State.EventsCalendarManager.GetClanWarsTournamentEvent();
				if (clanWarsTournamentEvent == null)
				{
					return string.Empty;
				}
				// Target time: registration counts to the tournament start; otherwise the active
				// stage decides, or the tournament finish when there is no stage.
				long ticks = 0L;
				if (clanWarsTournamentEvent.CvCTournamentData.TournamentState == BelneVo.Flibustiers.Common.Api.CvCCurrentTournamentState.Registration)
				{
					ticks = clanWarsTournamentEvent.StartTimeUtcTicks;
				}
				else
				{
					CalendarItemData clanWarsActiveStageEvent = Game.State.EventsCalendarManager.GetClanWarsActiveStageEvent();
					if (clanWarsActiveStageEvent == null)
					{
						ticks = clanWarsTournamentEvent.FinishTime();
					}
					else
					{
						switch (Game.State.ClanWarsManager.CurrentStageState)
						{
						case EStageState.Upcoming:
							ticks = clanWarsActiveStageEvent.StartTimeUtcTicks;
							break;
						case EStageState.Active:
							ticks = clanWarsActiveStageEvent.FinishTime();
							break;
						case EStageState.Finished:
							// A finished stage counts down through its archive period: finish time
							// plus ArchiveDurationTicks.
							ticks = clanWarsActiveStageEvent.FinishTime() + clanWarsActiveStageEvent.ArchiveDurationTicks;
							break;
						}
					}
				}
				TimeSpan timeSpan = new TimeSpan(ticks) - new TimeSpan(DateTime.UtcNow.Ticks);
				// Negative seconds mean the target has passed: -5 sets ShowTimer to false, and a
				// later non-negative value turns it back on.
				CheckTimerVisibility((long)timeSpan.TotalSeconds);
				return timeSpan.ToTimerStr(true);
			}
		}

		/// <summary>
		/// A plain settable property; changes are announced through RaisePropertyChanged in
		/// CheckTimerVisibility.
		/// </summary>
		[Bindable]
		private bool ShowTimer { get; set; }

		[Bindable]
		private bool EventIsActive
		{
			get
			{
				CalendarItemData clanWarsTournamentEvent = Game.State.EventsCalendarManager.GetClanWarsTournamentEvent();
				return clanWarsTournamentEvent != null && clanWarsTournamentEvent.CvCTournamentData.TournamentState == BelneVo.Flibustiers.Common.Api.CvCCurrentTournamentState.EventInProcess;
			}
		}

		protected override void OnInitialize()
		{
			Game.State.EventsCalendarManager.SubscribeOnManagerInitedAction(_lifetime, delegate
			{
				OnCvCChanged();
			});
			Game.State.EventsCalendarManager.ListenEventsCalendarChanged(_lifetime, delegate
			{
				OnCvCChanged();
			});
			OnCvCChanged();
			MakeBindReadyAndRebindAll();
		}

		private void CheckVisibility()
		{
			this.gameObject.SetActive(ShowClanWars);
		}

		private void OnCvCChanged()
		{
			// Reset to true so a new calendar state starts with the timer shown; the next timer
			// read corrects it.
			ShowTimer = true;
			CheckVisibility();
			RebindAll();
		}

		private void CheckTimerVisibility(long timer)
		{
			if (timer >= 0 && !ShowTimer)
			{
				ShowTimer = true;
				RaisePropertyChanged("ShowTimer");
			}
			if (timer < 0)
			{
				ShowTimer = false;
				RaisePropertyChanged("ShowTimer");
			}
		}

		public void OpenClanWars()
		{
			// Clicks do nothing while the timer is hidden.
			if (ShowTimer)
			{
				Game.State.ClanWarsManager.OpenClanWarsWindow();
			}
		}
	}
}
