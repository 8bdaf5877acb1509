/*
 * Countdown popup for an upcoming clan-wars tournament. Show first checks the calendar. With no
 * clan-wars event, or a tournament not in Registration, it closes instead of showing. Otherwise it
 * re-checks on every calendar change for the popup's lifetime, closing once registration ends.
 */
using System;

using BelneVo.Flibustiers.Common;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using DG.Tweening;
using Flibustiers.Client.System.Core.Extensions;
using Binding;

namespace MelteLio.GarvoBex.Client.Assets.Scripts.Components.GUI.PopupComponents
{
  public class ClanWarsUpcomingContent : PopupContent
  {
    private CalendarItemData _event;

    [Bindable]
    private string EventTimer
    {
      get
      {
        if (_event == null)
          return string.Empty;
        // The start time minus now: a start 90 minutes away gives a 1h30m span, which turns
        // negative once the start has passed.
        TimeSpan diff = new TimeSpan(_event.StartTimeUtcTicks).Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
        return diff.ToTimerStr();
      }
    }

    protected override void Show(object data)
    {
      if (CheckForActiveEvent())
        return;
      
      // The bool result is discarded here; the check matters only for the close it may trigger.
      Game.EventsCalendarManager.ListenEventsCalendarChanged(LifetimeDefinition.Lifetime, () => CheckForActiveEvent());
      MakeBindReadyAndRebindAll();
      base.Show(data);
    }
    private bool CheckForActiveEvent()
    {
      _event = Game.EventsCalendarManager.GetClanWarsTournamentEvent();
      if (_event == null || _event.CvCTournamentData.TournamentState != CvCCurrentTournamentState.Registration)
      {
        CloseSelf();
        return true;
      }
      MakeBindReadyAndRebindAll();
      return false;
    }
  }
}
