/*
 * Drives the clan wars tournament entry in the events list: a long description, a short
 * description and a countdown whose target depends on both the tournament state and the stage
 * state. Init fetches the tournament event and the active stage event from the calendar manager
 * and then rebinds. The stage event may be null. The EventTimer getter stores its computed span in
 * _eventTimeSpan, and the click handler reads that field, so a click acts on the span from the
 * latest timer evaluation.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;

public class Events_TabClanWarsItem : Binding.APropertyBindableBehaviour {
    /// <summary>
    /// Written only by the EventTimer getter. It stays zero until the timer is first evaluated, and
    /// it keeps its old value when the getter returns early.
    /// </summary>
    private TimeSpan _eventTimeSpan;

    private CalendarItemData _tournamentEvent;
    private CalendarItemData _stageEvent;

    [Binding.Bindable]
    private string EventDescriptionLong => GetLongDescription();

    [Binding.Bindable]
    private string EventDescriptionShort => GetShortDescription();

    [Binding.Bindable]
    private string EventTimer {
        get {
            // If no case below sets a target, finishTime stays 0. Subtracting the current ticks
            // from 0 then yields a large negative span.
            long finishTime = 0;

            switch (_tournamentEvent.CvCTournamentData.TournamentState) {
                case CvCCurrentTournamentState.Registration:
                    finishTime = _tournamentEvent.StartTimeUtcTicks;
                    break;
                case CvCCurrentTournamentState.EventInProcess:
                    // With no active stage, the timer text is empty and _eventTimeSpan is left
                    // unchanged.
                    if (_stageEvent == null) {
                        return string.Empty;
                    }

                    switch (Game.State.ClanWarsManager.CurrentStageState) {
                        case EStageState.Upcoming:
                            finishTime = _stageEvent.StartTimeUtcTicks;
                            break;
                        case EStageState.Active:
                            finishTime = _stageEvent.FinishTime();
                            break;
                        case EStageState.Finished:
                            // A finished stage counts down to the end of its archive period, which
                            // is the stage finish plus ArchiveDurationTicks.
                            finishTime = _stageEvent.FinishTime() + _stageEvent.ArchiveDurationTicks;
                            break;
                    }
                    break;
                case CvCCurrentTournamentState.Finished:
                    return string.Empty;
            }

            _eventTimeSpan = new System.TimeSpan(finishTime).Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks));
            return _eventTimeSpan.ToTimerStr();
        }
    }

    public void Init() {
        _tournamentEvent = Game.State.EventsCalendarManager.GetClanWarsTournamentEvent();
        _stageEvent = Game.State.EventsCalendarManager.GetClanWarsActiveStageEvent();
        MakeBindReadyAndRebindAll();
    }

    public void OnItemClick_ShowEventInfo() {
        // A zero or negative span means the countdown has expired or was never computed, so the
        // click does nothing.
        if (_eventTimeSpan.TotalSeconds <= 0) {
            return;
        }

        Game.State.ClanWarsManager.OpenClanWarsWindow();
    }

    private string GetLongDescription() {
        // While the tournament is running, a finished stage replaces the generic tournament text
        // with the stage-finished popup text.
        if (_tournamentEvent.CvCTournamentData.TournamentState == CvCCurrentTournamentState.EventInProcess) {
            if (Game.State.ClanWarsManager.CurrentStageState == EStageState.Finished) {
                return ScriptLocalization.CvCStageFinished_Popup;
            }
        }

        // Otherwise the localization key is the tournament state's enum name.
        return ScriptLocalization.Get(_tournamentEvent.CvCTournamentData.TournamentState.ToString());
    }

    private string GetShortDescription() {
        if (_tournamentEvent.CvCTournamentData.TournamentState == CvCCurrentTournamentState.Finished) {
            return string.Empty;
        }

        // Without a stage event, the short text falls back to the tournament state text.
        if (_stageEvent == null) {
            return ScriptLocalization.Get(_tournamentEvent.CvCTournamentData.TournamentState.ToString());
        }

        if (_stageEvent.CvCStageData.StageState == CvCCurrentStageState.Finished) {
            return string.Empty;
        }

        var stageLocalisation = ScriptLocalization.Get(_stageEvent.CvCStageData.StageState.ToString());
        // The localized stage text is treated as a format string, and its first placeholder
        // receives the stage number.
        return string.Format(stageLocalisation, _stageEvent.CvCStageData.StageNumberId.StageNumber);
    }
}
