/*
 * Holds the latest event calendar from the server and answers queries that filter its upcoming,
 * active and archived items by event kind. Initialize waits for the first fetch. After that, a
 * change notification triggers a full fetch again, and every stored state is logged and passed to
 * the registered listeners. Until the first state arrives, the query methods return null, zero or
 * an empty time span.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Склад календарей
/// </summary>
public class EventsCalendarManager : AClientManager
{
    /// <summary>
    /// Null until the first GetCalendar reply, then replaced as a whole on each update.
    /// </summary>
    private CalendarState _calendarState;
    /// <summary>
    /// Actions run after every calendar update; they are registered with a lifetime through
    /// ListenEventsCalendarChanged.
    /// </summary>
    private readonly List<Action> _calendarListeners = new List<Action>();
    private List<LadderInfoCropped> _calendar;
    public EventsCalendarManager(Lifetime lifetime)
    {
        this.cya = lifetime;
    }

    /// <summary>
    /// Возвращает список рейтингов по типу
    /// </summary>
    public List<CalendarItemData> GetLadders(LadderTimeKind kind)
    {
        if (CalendarState == null)
            return null;

        switch (kind)
        {
            case LadderTimeKind.Active:
                // Each branch returns a new list, so callers may change it without touching the
                // stored state; a kind not listed here gets null.
                return _calendarState.ActiveItems.Where(e => e.Kind == CalendarEventKind.Ladder).ToList();
            case LadderTimeKind.Upcoming:
                return _calendarState.UpcomingItems.Where(e => e.Kind == CalendarEventKind.Ladder).ToList();
            case LadderTimeKind.Archived:
                return _calendarState.ArchivedItems.Where(e => e.Kind == CalendarEventKind.Ladder).ToList();
        }
        return null;
    }
    /// <summary>
    /// Возвращает список ивентов
    /// </summary>
    public List<CalendarItemData> GetEvents()
    {
        if (CalendarState == null)
            return null;

        // Sorted by the numeric order of the kind enum, so items of the same kind stay together.
        return _calendarState.ActiveItems
            .Where(e => e.Kind == CalendarEventKind.ClanWars || e.Kind == CalendarEventKind.DynamicEvent)
            .OrderBy(e=>e.Kind)
            .ToList();
    }
    public List<CalendarItemData> GetMonsterEvents()
    {
        if (CalendarState == null)
            return null;

        return _calendarState.ActiveItems
            .Where(e => e.Kind == CalendarEventKind.MonsterRaid  ).ToList();
    }

    public CalendarItemData GetShieldEvent()
    {
        if (CalendarState == null)
            return null;

        // List.Find gives null when no active protection item exists.
        return _calendarState.ActiveItems
            .Find(e => e.Kind == CalendarEventKind.ProtectionLag);
    }

    /// <summary>
    /// Возвращает ивент со стадией клановых стычек.
    /// </summary>
    public CalendarItemData GetClanWarsTournamentEvent()
    {
        if (CalendarState == null)
            return null;

        CalendarItemData rez = null;

        // Lookup order is upcoming, then active, then archived; the first list with a match wins,
        // even if later lists also hold one.
        rez = _calendarState.UpcomingItems
            .Find(e => e.Kind == CalendarEventKind.ClanWarsTournamentStage);

        rez = rez == null? _calendarState.ActiveItems
            .Find(e => e.Kind == CalendarEventKind.ClanWarsTournamentStage):rez;

        rez = rez == null? _calendarState.ArchivedItems
            .Find(e => e.Kind == CalendarEventKind.ClanWarsTournamentStage):rez;

        return rez;
    }
    /// <summary>
    /// Возвращает активный ивент с текущей стадией клановых стычек.
    /// </summary>
    public CalendarItemData GetClanWarsActiveStageEvent()
    {
        if (CalendarState == null)
            return null;

        CalendarItemData rez = null;

        rez = _calendarState.UpcomingItems
            .Find(e => e.Kind == CalendarEventKind.ClanWarsCurrentTournamentStage);

        rez = rez == null ? _calendarState.ActiveItems
            .Find(e => e.Kind == CalendarEventKind.ClanWarsCurrentTournamentStage) : rez;

        rez = rez == null ? _calendarState.ArchivedItems
            .Find(e => e.Kind == CalendarEventKind.ClanWarsCurrentTournamentStage) : rez;

        return rez;
    }
    public CalendarState CalendarState { get { return _calendarState; } }

    public string GetRemindMonsterTimeStr(int monsterKindId)
    {
        var time = GetRemindMonsterTime(monsterKindId);
        // 0 stands for no matching active raid, as returned by GetRemindMonsterTime.
        if (time == 0L)
            return string.Empty;
        // The finish time is read as ticks, the same unit as DateTime.UtcNow.Ticks, so the
        // difference is the time left; for example, a finish 36,000,000,000 ticks ahead gives one
        // hour.
        var raidTime = new TimeSpan(time);
        return raidTime.Subtract(new TimeSpan(DateTime.UtcNow.Ticks)).ToTimerStr(true);
    }
    public long GetRemindMonsterTime(int monsterKindId)
    {
        // Like the other getters, gives an empty result while there is no calendar state.
        if (_calendarState == null)
            return 0L;
        var list = _calendarState.ActiveItems.Where(e => e.Kind == CalendarEventKind.MonsterRaid).ToList();
        // Only the first active raid with this monster kind is used.
        var m = list.Find(e => e.MonsterKindId == monsterKindId);
        if (m == null)
            return 0L;
        return m.FinishTime();
    }

    public override IEnumerator Initialize()
    {
        var task = Game.Rpc.GetCalendar(BelneVo.Flibustiers.Common.Api.Void.Instance)
            .Then(state => 
            {
                SetCalendarState(state);
            });
        // The coroutine does not end until the fetch task reports finished; each wait yields null,
        // which is one frame in a Unity coroutine.
        while (!task.Finished)
            yield return null;
    }
    public TimeSpan GetMinTimer()
    {
        if (_calendarState == null || _calendarState.ActiveItems.Count == 0)
            return new TimeSpan();

        // Takes the earliest finish among active items; the result turns negative once that time
        // has passed.
        var min = _calendarState.ActiveItems.Min(e => e.FinishTime());

        var finishTime = new TimeSpan(min);
        return finishTime.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
    }
    /// <summary>
    /// Событие вызывается когда пришел обновленный календарь
    /// </summary>
    public void ListenEventsCalendarChanged(Lifetime lifetime, Action action)
    {
        // The listener is tied to a lifetime built from both the manager's lifetime and the
        // caller's.
        var l = Lifetimes.CreateIntersection(new[] { cya, lifetime }).Lifetime;
        _calendarListeners.Add(l, action);
    }

    public void OnEventsCalendarChanged(CalendarStateUpdatedNotification notif)
    {
        // The notification's contents are not read; the whole calendar is fetched again.
        Game.Rpc.GetCalendar(BelneVo.Flibustiers.Common.Api.Void.Instance)
            .Then(SetCalendarState);
    }

    private void SetCalendarState(CalendarState calendarState)
    {
        _calendarState = calendarState;
        foreach (var i in _calendarState.UpcomingItems)
            Debug.LogFormat("Upcoming {0}", i.Kind);
        foreach (var i in _calendarState.ActiveItems)
            Debug.LogFormat("Active {0}", i.Kind);
        foreach (var i in _calendarState.ArchivedItems)
            Debug.LogFormat("Archived {0}", i.Kind);

        // Iterating a copy lets a listener add to the list while the others are being called.
        foreach (var action in _calendarListeners.ToList())
        {
            var capturedAction = action;
            // Each listener runs through Catch.Error with a message format that names this method.
            Flibustiers.Client.System.Catch.Error(() => { capturedAction(); }, "Exception while firing event EventsCalendarManager->SetCalendarState: {0}");
        }
    }
}
