/*
 * Shows the player's running game timers as a scrollable list of widgets that can collapse to a
 * single summary row. The starting timer list and timer events only queue ids in _newTimers.
 * Update then tries each frame to build a widget for every queued id, and ids that get one move
 * into _timers. Adding or removing a widget starts CalculateContainerSize, which resizes the list
 * at the end of the frame. HidePanel and ShowPanel tween the list height and flip IsRestored,
 * which decides whether the full list or a summary of the timer with the least time left is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Timers;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class TopTimersUIPanel : UIController
    {
        private RectTransform _rectTransform;
        [SerializeField] private TimerWidget _timerPrefab;
        [SerializeField] private RectTransform _timersContainer;
        [SerializeField] private RectTransform _scrollRectTransform;
        [SerializeField] private RectTransform _viewportTransform;
        [SerializeField] private float _itemHeight = 100;
        [SerializeField] private float _maxHeight;
        [SerializeField] private TimerWidget _summaryPrefab;
        [SerializeField] private Text _summaryText;
        [SerializeField] public Transform _buttonHide;


        /// <summary>
        /// Widgets currently in the list, keyed by timer; DeleteTimer is the only place entries
        /// leave it, and it destroys their objects.
        /// </summary>
        private readonly Dictionary<TimerId, TimerWidget> _timers = 
            new Dictionary<TimerId, TimerWidget>();
        /// <summary>
        /// Timer ids waiting for a widget; Update retries them every frame until InitTimer returns
        /// true.
        /// </summary>
        private readonly HashSet<TimerId> _newTimers = 
            new HashSet<TimerId>();

        /// <summary>
        /// True while the full list is shown, false after HidePanel has collapsed it to the summary
        /// row.
        /// </summary>
        private bool IsRestored { get; set; }

        private void Start()
        {
            // Starts expanded, so the first CalculateContainerSize sizes the list rather than the
            // summary.
            IsRestored = true;
            _rectTransform = GetComponent<RectTransform>();
            Game.Timers.ListenTimerChange(Game.Lifetime, OnTimerChange);
            Game.UI.Manager.SubscribeOnClose(Game.Lifetime, OnUIClose);
            // Existing timers are only queued here and get their widgets from Update; because the
            // queue is a set, a timer also reported through OnTimerChange is not queued twice.
            var allTimers = Game.Timers.GetAllTimers();
            foreach (var timerInfo in allTimers)
            {
                AddTimer(timerInfo.Id);
            }
            StartCoroutine("CalculateContainerSize");
        }

        /// <summary>
        /// Added queues the id, Updated retries or requeues it, and Finished removes its widget;
        /// any other action throws.
        /// </summary>
        private void OnTimerChange(TimerId timerId, TimerManager.TimerAction timerAction)
        {
            switch (timerAction)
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
                    throw new ArgumentOutOfRangeException("action", timerAction, null);
            }
        }

        private void OnUIClose()
        {
            // Widgets are refreshed only once no controller is still active.
            if (Game.UI.Manager.HasActiveController)
            {
                return;
            }
            foreach (var timer in _timers)
            {
                timer.Value.Refresh();
            }
        }

        /// <summary>
        /// Timer kinds listed here never get a widget in this panel; every other kind is allowed.
        /// </summary>
        private bool CanAddTimer(TimerKind timerKind)
        {
            switch (timerKind)
            {
                case TimerKind.DailyQuestRefresh:
                case TimerKind.SustainedAttackTimer:
                case TimerKind.DailyChestReset:
                case TimerKind.DailyChestOpen:
                case TimerKind.Vip:
                case TimerKind.CardBoosterTimer:
                case TimerKind.WaitingForJointAttackStartTimer:
                case TimerKind.HiddenTimer:
                    return false;
                default:
                    return true;
            }
        }

        private void AddTimer(TimerId timerId)
        {
            if (_timers.ContainsKey(timerId))
            {
                return;
            }
            _newTimers.Add(timerId);
        }

        private void UpdateTimer(TimerId timerId)
        {
            // A queued timer gets another build attempt at once instead of waiting for Update.
            if (_newTimers.Contains(timerId))
            {
                if (InitTimer(timerId))
                {
                    _newTimers.Remove(timerId);
                }
            }
            else
            {
                // A timer not in the queue is queued again unless it already has a widget, e.g. a
                // march timer dropped while its march was in the Shelf state gets a new attempt on
                // its next update.
                AddTimer(timerId);
            }
        }

        private void DeleteTimer(TimerId timerId)
        {
            // Also removed from the queue, so a finished timer that never got a widget is not
            // built later by Update.
            _newTimers.Remove(timerId);
            TimerWidget timerWidget;
            if (!_timers.TryGetValue(timerId, out timerWidget))
            {
                return;
            }
            _timers.Remove(timerId);
            Destroy(timerWidget.gameObject);
            StartCoroutine("CalculateContainerSize");
        }

        private bool InitTimer(TimerId timerId)
        {
            // Missing timer info falls back to HiddenTimer, which CanAddTimer rejects, so
            // timerInfo is non-null past the check below.
            var timerInfo = Game.Timers.GetTimerInfo(timerId);
            var timerKind = timerInfo?.TimerKind ?? TimerKind.HiddenTimer;
            if (!CanAddTimer(timerKind))
            {
                return false;
            }
            // Inverse is set for marches in Attack and for buildings in BuildingUpgrade, then
            // handed to the widget.
            var inverse = false;
            if (timerInfo.TimerKind == TimerKind.MarchTimer)
            {
                var march = Game.State.MapManager.Context.UserMarches.GetMarchWithTimer(timerId);
                // With no linked march the id stays queued for a later attempt.
                if (march == null)
                {
                    return false;
                }
                // Shelf and AttackReturned marches count as handled and leave the queue, but no
                // widget is created for them.
                if ((MarchState)march.MarchState == MarchState.Shelf || (MarchState)march.MarchState == MarchState.AttackReturned)
                {
                    return true;
                }
                else if ((MarchState)march.MarchState == MarchState.Attack)
                {
                    inverse = true;
                }
            }
            else if (timerInfo.TimerKind == TimerKind.BuildTimer)
            {
                var cityCell = Game.State.City.GetCellWithTimer(timerId);

                // With no linked city cell the id stays queued for a later attempt.
                if(cityCell == null)
                {
                    return false;
                }

                if (cityCell.State == BuildingCellState.BuildingUpgrade)
                {
                    inverse = true;
                }
            }

            // Deactivating the prefab makes the clone start inactive, so Initialize and Inverse
            // are set before the widget is activated below.
            _timerPrefab.gameObject.SetActive(false);
            var timerWidget = Instantiate(_timerPrefab);
            timerWidget.transform.SetParent(_timersContainer, false);
            timerWidget.Initialize(timerId);
            timerWidget.Inverse = inverse;
            timerWidget.gameObject.SetActive(true);
            _timers.Add(timerId, timerWidget);
            StartCoroutine("CalculateContainerSize");
            return true;
        }

        private void Update()
        {
            if (_newTimers.Count == 0)
            {
                return;
            }
            // Iterates a copy because ids that succeed are removed from the set inside the loop.
            foreach (var timerId in _newTimers.ToArray())
            {
                if (InitTimer(timerId))
                {
                    _newTimers.Remove(timerId);
                }
            }
        }

        private IEnumerator CalculateContainerSize()
        {
            yield return new WaitForEndOfFrame();

            // With no widgets, both the summary and the scroll area are hidden.
            if (_timers.Count == 0)
            {
                _summaryPrefab.gameObject.SetActive(false);
                _scrollRectTransform.gameObject.SetActive(false);
                yield break;
            }

            _scrollRectTransform.gameObject.SetActive(true);
            _viewportTransform.gameObject.SetActive(true);
            _buttonHide.gameObject.SetActive(true);

            // While collapsed, only the summary row is refreshed and the list height stays as
            // HidePanel left it.
            if (!IsRestored)
            {
                UpdateSummaryPanel();
                yield break;
            }

            // Height grows by one item per widget up to _maxHeight; e.g. 3 widgets at 100 with a
            // cap of 250 give 250.
            var size = Mathf.Min(_timers.Count * _itemHeight, _maxHeight);
            _scrollRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
            var cachedSize = _rectTransform.sizeDelta;
            // Width is set one unit wider and then back, so the panel's final size is unchanged.
            _rectTransform.sizeDelta = cachedSize + new Vector2(1, 0);
            _rectTransform.sizeDelta = cachedSize;
        }

        public void HidePanel()
        {
            // Duration is 0.1 s per widget, so 5 widgets collapse over 0.5 s.
            float time = GetTwenTime();

            Vector2 size = _scrollRectTransform.sizeDelta;
            size.y = _itemHeight;

            // The list shrinks to one item height, and the summary row replaces it only when the
            // tween completes.
            _scrollRectTransform.DOSizeDelta(size, time).OnComplete(SwitchToSummary);

        }

        public void ShowPanel()
        {
            float time = GetTwenTime();

            // Uses the same height rule as CalculateContainerSize.
            var size = Mathf.Min(_timers.Count * _itemHeight, _maxHeight);
            Vector2 scrollSize = _scrollRectTransform.sizeDelta;
            scrollSize.y = size;

            _scrollRectTransform.DOSizeDelta(scrollSize, time);

            _buttonHide.gameObject.SetActive(true);
            _viewportTransform.gameObject.SetActive(true);
            _summaryPrefab.gameObject.SetActive(false);
            // IsRestored turns true at once, before the tween has finished.
            IsRestored = true;
        }

        private float GetTwenTime()
        {
            // Zero widgets give a zero duration.
            return _timers.Count * 0.1f;
        }

        private void SwitchToSummary()
        {
            IsRestored = false;

            _buttonHide.gameObject.SetActive(false);
            _viewportTransform.gameObject.SetActive(false);

            _summaryPrefab.gameObject.SetActive(true);


            UpdateSummaryPanel();
        }

        /// <summary>
        /// Picks the timer with the fewest seconds left after subtracting boost seconds: 120 s with
        /// 30 boost (90) beats 100 s with none (100). Because of &gt;=, a tie goes to the timer met
        /// later in iteration. Timers without info are skipped, and null is returned if none
        /// remain.
        /// </summary>
        private TimerInfo GetMinTimer()
        {
            TimerInfo timerInfo = null;

            foreach (var timer in _timers)
            {
                var candidateTimer = Game.Timers.GetTimerInfo(timer.Key);

                if (candidateTimer == null)
                    continue;

                if (timerInfo == null || timerInfo.SecondsToFinish() - timerInfo.BoostSeconds >= candidateTimer.SecondsToFinish() - candidateTimer.BoostSeconds)
                {
                    timerInfo = candidateTimer;
                }
            }

            return timerInfo;
        }

        private void UpdateSummaryPanel()
        {
            if (IsRestored)
                return;

            var minTimerInfo = GetMinTimer();

            // If no timer info is found, the summary widget keeps its previous binding and only
            // the count text changes.
            if (minTimerInfo != null)
            {
                _summaryPrefab.Initialize(minTimerInfo.Id);
                _summaryPrefab.Inverse = minTimerInfo.IsInverse();
                _summaryPrefab.MakeBindReadyAndRebindAll();
            }

            // The text is a localized term, a colon and the number of widgets in the list.
            _summaryText.text = ScriptLocalization.ActiveLadder_Category + ":" + _timers.Count;
        }

    }
}
