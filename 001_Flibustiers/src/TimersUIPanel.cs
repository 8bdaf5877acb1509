/*
 * Shows one widget per running timer in a collapsible, scrollable list. Timer-manager events reach
 * RenewWidgetsOnTimerChange and only queue ids in _newTimers. Update, or a later Updated event,
 * turns each queued id into a widget once its march or building data can be found, then re-sorts
 * by kind and schedules RecalculatePanel to resize the viewport after layout. Finished timers
 * remove both the widget and any pending entry. Localization changes, UI closes and scroll moves
 * re-label, refresh or restyle the existing widgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Timers;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Utils;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;

public class TimersUIPanel : UIController
{
    [SerializeField] private TimerWidget _timerPrefab;
    [SerializeField] private RectTransform _timersContainer;
    [SerializeField] private FadeControl _fadeControl;
    [SerializeField] private GameObject _fadeButton;
    [SerializeField] private RectTransform _fadeArrow;
    [SerializeField] private RectTransform _scrollview;
    [SerializeField] private float _maxHeight;

    private ScrollRect _scrollrect;
    private RectTransform _rectTrans;
    private RectTransform _parentCanvasTransform;
    private float _lastParentWidth;

    /// <summary>
    /// Live widgets by timer id; a key here means the timer is already on screen, so AddTimer
    /// ignores it.
    /// </summary>
    private readonly Dictionary<TimerId, TimerWidget> _timers = new Dictionary<TimerId, TimerWidget>();
    /// <summary>
    /// Timers waiting to become widgets; an id stays here until InitTimer returns true, because its
    /// march or building data may not exist yet when the event fires.
    /// </summary>
    private readonly HashSet<TimerId> _newTimers = new HashSet<TimerId>();

    /// <summary>
    /// True once the laid-out list is taller than _maxHeight, which is when the viewport starts
    /// clipping it.
    /// </summary>
    [Bindable]
    private bool ShowScrollviewElements { get => _timersContainer.rect.height > _maxHeight; }

    [Bindable]
    private Color ShadowTopColor { get => Color.white.WithAlpha(1 - Mathf.Pow(_scrollrect.verticalNormalizedPosition, 3)); }

    [Bindable]
    private Color ShadowDownColor { get => Color.white.WithAlpha(Mathf.Pow(_scrollrect.verticalNormalizedPosition, 1f / 3)); }

    private void Start()
    {
        _rectTrans = GetComponent<RectTransform>();
        _scrollrect = _scrollview.GetComponent<ScrollRect>();
        _parentCanvasTransform = transform.parent.GetComponent<RectTransform>();

        // Both subscriptions end with Game.Lifetime; the static localization event below is
        // removed explicitly in OnDestroy.
        Game.Timers.ListenTimerChange(Game.Lifetime, RenewWidgetsOnTimerChange);
        Game.UI.Manager.SubscribeOnClose(Game.Lifetime, OnUIClose);

        I2.Loc.LocalizationManager.OnLocalizeEvent += UpdateTimersLocalization;

        if (_fadeControl != null)
            _fadeControl.SetParralelAction(fadeValue =>
            {
                // Maps fade progress 0..1 to an arrow angle of 90..270 degrees; 90 is also the
                // angle DeleteTimer restores.
                var angle = 90 + fadeValue * 180;
                _fadeArrow.rotation = Quaternion.Euler(180, 180, angle);
            });

        // Existing timers are only queued here; Update builds their widgets.
        foreach (var timerInfo in Game.Timers.GetAllTimers())
            AddTimer(timerInfo.Id);

        // Stays hidden until InitTimer creates the first widget.
        _fadeButton.SetActive(false);

        RebindAll();
    }

    private void OnUIClose()
    {
        // Widgets refresh only once no controller is left active.
        if (Game.UI.Manager.HasActiveController)
            return;

        foreach (var timer in _timers)
        {
            timer.Value.Refresh();
        }
    }

    private void UpdateTimersLocalization()
    {
        foreach (var pair in _timers)
            pair.Value.UpdateKindLocalization();
    }

    /// <summary>
    /// Returns true when the id needs no more attempts, either because a widget was created or
    /// because the kind or march state is never shown. Returns false while its march or building
    /// cell is not found, so the id stays queued and is retried next frame.
    /// </summary>
    private bool InitTimer(TimerId timerId)
    {
        var timerInfo = Game.Timers.GetTimerInfo(timerId);

        switch (Game.Timers.GetTimerInfo(timerId).TimerKind)
        {
            case TimerKind.HiddenTimer:
            case TimerKind.DailyQuestRefresh:
            case TimerKind.SustainedAttackTimer:
            case TimerKind.DailyChestReset:
            case TimerKind.DailyChestOpen:
            case TimerKind.Vip:
            case TimerKind.CardBoosterTimer:
            case TimerKind.WaitingForJointAttackStartTimer:
                return true;
        }

        bool inverse = false;

        if (timerInfo.TimerKind == TimerKind.MarchTimer)
        {
            var marchInfo = Game.State.MapManager.Context.UserMarches.GetMarchWithTimer(timerId, false);
            
            if (marchInfo == null)
                return false;
            
            if ((MarchState)marchInfo.MarchState == MarchState.MarchingBack || (MarchState)marchInfo.MarchState == MarchState.ReinforcementReturning)
                return true;
            
            // Outbound marches and constructing buildings set Inverse on the widget.
            inverse = (MarchState)marchInfo.MarchState == MarchState.Marching;
        }
        else if (timerInfo.TimerKind == TimerKind.BuildTimer)
        {
            var cell = Game.State.City.GetCellWithTimer(timerId);
            
            if (cell == null)
                return false;
            
            if (cell.State == BuildingCellState.Constructing)
                inverse = true;
        }

        // Cloning an inactive prefab keeps the copy inactive, so Initialize and Inverse are set
        // before its Awake and OnEnable run.
        _timerPrefab.gameObject.SetActive(false);
        var timer = Instantiate(_timerPrefab);
        timer.transform.SetParent(_timersContainer, false);
        timer.Initialize(timerId);
        timer.Inverse = inverse;
        timer.gameObject.SetActive(true);

        _timers.Add(timerId, timer);

        if (!_fadeButton.activeSelf && _timers.Count >= 0)
        {
            _fadeButton.SetActive(true);
            _scrollrect.gameObject.SetActive(true);
        }

        SortTimers();

        StartCoroutine(nameof(RecalculatePanel));

        return true;
    }

    private void AddTimer(TimerId timerId)
    {
        if (_timers.ContainsKey(timerId))
            return;

        _newTimers.Add(timerId);
    }

    private void DeleteTimer(TimerId timerId)
    {
        // The pending entry is dropped first, so a timer that finishes before its data appears is
        // not retried forever.
        _newTimers.Remove(timerId);

        if (!_timers.TryGetValue(timerId, out var timerWidget))
            return;

        _timers.Remove(timerId);
        Destroy(timerWidget.gameObject);

        if (_timers.Count == 0)
        {
            // Restores the arrow angle and hides the empty scroll view.
            _fadeArrow.rotation = Quaternion.Euler(180, 180, 90);
            _fadeButton.SetActive(false);
            _scrollrect.gameObject.SetActive(false);
        }

        StartCoroutine(nameof(RecalculatePanel));
    }

    private void UpdateTimer(TimerId timerId)
    {
        // A pending timer gets another creation attempt; otherwise it is queued, unless a widget
        // already exists.
        if (_newTimers.Contains(timerId))
        {
            if (InitTimer(timerId))
                _newTimers.Remove(timerId);
        }
        else
            AddTimer(timerId);
    }

    private void Update()
    {
        if (_newTimers.Count == 0)
            return;

        // Iterates a copy because successful ids are removed from the set inside the loop.
        foreach (var timerId in _newTimers.ToArray())
            if (InitTimer(timerId))
                _newTimers.Remove(timerId);
    }
    
    private void SortTimers()
    {
        var numberPanels = new List<TimerWidget>();

        // Fills the list with the container's widgets; moving each to last sibling in sorted order
        // rebuilds the child order. List.Sort is not stable, so widgets of the same kind have no
        // fixed order.
        _timersContainer.GetComponentsInChildren(numberPanels);

        numberPanels.Sort((left, right) => left.TimerKind.CompareTo(right.TimerKind));
        numberPanels.ForEach(timer => timer.transform.SetAsLastSibling());
    }

    private void RenewWidgetsOnTimerChange(TimerId timerId, TimerManager.TimerAction action)
    {
        switch (action)
        {
            case TimerManager.TimerAction.Added:
                AddTimer(timerId);
                break;
            case TimerManager.TimerAction.Updated:
                UpdateTimer(timerId);
                break;
            case TimerManager.TimerAction.Finished:
                DeleteTimer(timerId);
                break;
            default:
                // Any other action value throws instead of being ignored.
                throw new ArgumentOutOfRangeException(nameof(action), action, null);
        }
    }

    public void Fade()
    {
        if (_fadeControl == null)
            return;

        // From the Left position it fades in; from any other position it fades out.
        if (_fadeControl.FadePosition() == FadePosition.Left)
            _fadeControl.FadeIn();
        else
            _fadeControl.FadeOut();
    }

    #region LayoutControl

    private IEnumerator RecalculatePanel()
    {
        // Waits for the frame's layout pass so the container's rect reflects added or removed
        // widgets.
        yield return new WaitForEndOfFrame();

        // The viewport takes the container's width and its height capped at _maxHeight, so 600 of
        // content with a maximum of 400 gives a 400-high scroll area.
        _scrollview.sizeDelta = new Vector2(_timersContainer.rect.width, Mathf.Min(_timersContainer.rect.height, _maxHeight));
        // Resets the scroll to the top after every change.
        _timersContainer.anchoredPosition = Vector3.zero;

        RaisePropertyChanged(nameof(ShowScrollviewElements));
    }
    
    public void OnScrollviewValueChanged()
    {
        RaisePropertyChanged(nameof(ShadowTopColor));
        RaisePropertyChanged(nameof(ShadowDownColor));
    }

    #endregion

    private void OnDestroy()
    {
        I2.Loc.LocalizationManager.OnLocalizeEvent -= UpdateTimersLocalization;
    }
}
