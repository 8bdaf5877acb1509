/*
 * Shows every ladder that shares one LadderTimeKind as a row of icons, plus details for the
 * selected ladder. Init loads the ladders from the calendar manager, clamps the requested index,
 * spawns one icon per ladder, highlights the chosen one and rebinds. Icon clicks go through
 * OnIconClick, which moves the highlight, updates _selectedItemIndex and reports the new index to
 * the optional callback. ShowDetailClick opens either the clan wars competition tab or, after
 * fetching league info, the task info tab.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class Events_TabItem : Binding.APropertyBindableBehaviour {
    [SerializeField]
    private Transform _iconsContainer;

    [SerializeField]
    private Events_TabIcon _iconPrefab;

    private LadderTimeKind _timeKind;
    private List<CalendarItemData> _calendarItemsData;
    private int _selectedItemIndex;
    private List<Events_TabIcon> _iconsList;
    private Action<int> _onSelectedChanged;

    [Binding.Bindable]
    private string EventName => SelectedData.LadderId.DescriptorId.GoalKind.GetLocalizedName();

    [Binding.Bindable]
    private string EventType => SelectedData.LadderId.DescriptorId.ParticipantKind.GetLocalizedName();

    [Binding.Bindable]
    private string Timer => GetTimerText();

    [Binding.Bindable]
    private string CompetitionText => _timeKind.GetLocalizedDesc();

    [Binding.Bindable]
    private string ProgressText => _timeKind.GetLocalizedName();

    [Binding.Bindable]
    private string CategoryText => _timeKind.GetLocalizedCategory();

    [Binding.Bindable]
    private bool ShowTimer => _timeKind != LadderTimeKind.Forever;

    [Binding.Bindable(ReturnType = typeof(LadderTimeKind))]
    private System.Enum TaskProgressKind => _timeKind;

    [Binding.Bindable(ReturnType = typeof(LadderParticipantKind))]
    private System.Enum TaskType => SelectedData.LadderId.DescriptorId.ParticipantKind;

    /// <summary>
    /// Every ladder-dependent property reads through this index, so it must stay inside
    /// _calendarItemsData.
    /// </summary>
    private CalendarItemData SelectedData => _calendarItemsData[_selectedItemIndex];

    public void Init(LadderTimeKind kind, int selectedIndex = 0, Action<int> onSelectedChanged = null) {
        _timeKind = kind;
        _calendarItemsData = Game.State.EventsCalendarManager.GetLadders(kind);

        // The requested index is clamped into the list range. For example, index 5 with three
        // ladders becomes 2. The highlight step below indexes the icon list with this value, so it
        // expects at least one ladder.
        _selectedItemIndex = Mathf.Clamp(selectedIndex, 0 , _calendarItemsData.Count - 1);
        _onSelectedChanged = onSelectedChanged;
        SpawnIcons();
        _iconsList[_selectedItemIndex].SetEnabled(true);
        MakeBindReadyAndRebindAll();
        LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
    }

    private void SpawnIcons() {
        _iconsList = new List<Events_TabIcon>();
        foreach (var eventData in _calendarItemsData) {
            var icon = Instantiate(_iconPrefab, _iconsContainer);
            // Each clone is activated explicitly, so it shows regardless of the prefab's own
            // active state.
            icon.gameObject.SetActive(true);
            icon.Init(eventData, OnIconClick);
            _iconsList.Add(icon);
        }
    }

    private void OnIconClick(Events_TabIcon clickedIcon) {
        // Every icon is disabled, and only the one equal to the clicked reference is re-enabled.
        // This leaves exactly one highlight and rebinds the details for the new index.
        foreach (var icon in _iconsList) {
            icon.SetEnabled(false);

            if (!icon.Equals(clickedIcon)) {
                continue;
            }

            _selectedItemIndex = _iconsList.IndexOf(icon);
            clickedIcon.SetEnabled(true);
            RebindAll();
        }

        // The callback fires on every click, including a click on the icon that was already
        // selected.
        _onSelectedChanged?.Invoke(_selectedItemIndex);
    }

    private string GetTimerText() {
        // EventStart ladders count down to their start and EventEnd ladders count down to their
        // finish. Any other kind shows the finish time as clock text instead of a countdown.
        if (_timeKind == LadderTimeKind.EventStart) {
            var timeStart = new System.TimeSpan(SelectedData.StartTimeUtcTicks);
            return timeStart.Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks)).ToTimerStr();
        }
        if (_timeKind == LadderTimeKind.EventEnd) {
            var timeEnd = new System.TimeSpan(SelectedData.FinishTime());
            return timeEnd.Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks)).ToTimerStr();
        }
        return SelectedData.FinishTime().ToHourMinutString();
    }

    public void ShowDetailClick() {
        if (SelectedData.Kind == CalendarEventKind.CvcLadder) {
            Game.UI.GetTab<ClanWars_CompetitionTab>(WindowId.ClanWarsInfo, 0).Open();
        }
        else {
            // League info is fetched asynchronously. The task tab opens only when both the
            // response and its LadderInfo are non-null.
            Game.Rpc.GetMyLadderLeague(SelectedData.LadderId).Then(info => {
                if (info != null && info.LadderInfo != null) {
                    Game.UI.GetTab<Events_TaskInfoTab>(WindowId.EventInfo, 0).Open(info);
                }
            });
        }
    }
}
