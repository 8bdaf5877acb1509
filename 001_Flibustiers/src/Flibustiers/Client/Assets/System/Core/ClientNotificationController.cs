/*
 * Shows game notifications one at a time in a sliding panel. The notification manager's
 * new-notification signal starts a single coroutine, which drains the queue. For each notification
 * it plays sounds, fills the text and reward widgets, and slides the panel in. It waits while
 * _notificationsInProcess is set, then marks the notification read. Tween callbacks clear that
 * flag after the panel has stayed up for _timeShowDuration and slid back out, or sooner when
 * HideNotification is called.
 */
using System;
using System.Collections;
using System.Linq;
using Binding;
using DG.Tweening;
using Flibustiers.Client.System.Audio;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientNotificationController : APropertyBindableBehaviour
    {
        [SerializeField] private GenericItemWidget _itemPrefab;

        [SerializeField] private Transform _itemsContainer;

        [SerializeField] private TweenScale _tweenScale;

        //Panel
        [SerializeField][Group("Panels")] private RectTransform _notificationPanel;
        [SerializeField] private RectTransform _parentBottomPanel;
        [SerializeField] private float _hidePositionY_PC;
        [SerializeField] private float _visiblePositionY_PC;
        [SerializeField] private float _parentDeltaY;
        [SerializeField] private float _notificationPanelSize;
        /// <summary>
        /// Cached in Awake; OnDisable and Update move this object's own rect, while the tweens move
        /// _notificationPanel.
        /// </summary>
        private RectTransform m_cachedRectTransform;

        [SerializeField][Group("Time")] private float _timeToShow;
        [SerializeField] private float _timeShowDuration;
        [SerializeField] private float _timeToHide;
        [SerializeField] private float _timeToHideByClick;

        [SerializeField][Group("Sfxs")] private AudioItemProp _commonNotificationSfx;
        [SerializeField] private AudioItemProp _dailyQuestCompletedSfx;
        [SerializeField] private AudioItemProp _dailyQuestCollectedSfx;
        [SerializeField] private AudioItemProp _questCompletedSfx;
        [SerializeField] private AudioItemProp _buildingBuildedSfx;
        [SerializeField] private AudioItemProp _buildingUpgradedSfx;
        [SerializeField] private AudioItemProp _gemFusedSfx;
        [SerializeField] private AudioItemProp _itemCraftedSfx;
        [SerializeField] private AudioItemProp _researchFinishedSfx;
        [SerializeField] private AudioItemProp _armyResurrectedSfx;
        [SerializeField] private AudioItemProp _armyHealedSfx;
        [SerializeField] private AudioItemProp _armyTrainedSfx;
        [SerializeField] private AudioItemProp _marchStartedSfx;
        [SerializeField] private AudioItemProp _marchReturnedSfx;

        /// <summary>
        /// Set when a text or reward notification is shown and cleared by OnHideNotification; the
        /// queue coroutine polls it, and Update only repositions while it is set.
        /// </summary>
        private bool _notificationsInProcess;
        private NotificationKind _notificationKind;
        private bool _hasReward;
        private LifetimeDefinition _lifetimeDefinition;
        private float _showProgress;
        private bool _queueInProcess;

        [Bindable] private string MessageText { get; set; }
        /// <summary>
        /// Returned as Enum, with the Bindable attribute naming NotificationKind as the real type.
        /// </summary>
        [Bindable(ReturnType = typeof(NotificationKind))] private Enum NotificationType
        {
            get { return _notificationKind; }
        }
        [Bindable] private float NotificationShowProgress { get { return _showProgress; } }
        [Bindable] private bool ShowReawardPanel { get { return _hasReward; } }

        
        private void Awake()
        {
            m_cachedRectTransform = GetComponent<RectTransform>();
        }

        private void Start()
        {
            // The panel starts at the origin and hidden; ShowQueue activates it and ShowPanel
            // tweens it out from there.
            _notificationPanel.anchoredPosition = Vector2.zero;
            _notificationPanel.gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            // The subscription is tied to this lifetime, which OnDisable terminates, so each
            // enable subscribes exactly once more.
            _lifetimeDefinition = Lifetimes.Define(Game.Lifetime);
            Game.State.NotificationManager.SubscribeOnNewNotification(_lifetimeDefinition.Lifetime, ShowNotificationQueue);
        }

        private void ShowNotificationQueue()
        {
            // Only one ShowQueue coroutine runs at a time; it picks up notifications added while it runs.
            if (!_queueInProcess)
            {
                _queueInProcess = true;
                StartCoroutine(ShowQueue());
            }
        }

        private IEnumerator ShowQueue()
        {
            WaitForSeconds delay = new WaitForSeconds(0.05f);
            while (Game.State.NotificationManager.HaveNotifications)
            {
                // Cleared before dispatch. Only the text and reward paths set it again, so a
                // notification that sets nothing is marked read without waiting.
                _notificationsInProcess = false;
                _notificationPanel.gameObject.SetActive(true);
                // Clears the previous notification's reward widgets before the next one is filled.
                ClearContent();
                var notif = Game.State.NotificationManager.GetNextNotification();
                PlayNotificationSfx(notif);
                if (notif.NotificationKind == NotificationKind.TextNotification)
                    ShowTextNotification(notif);
                if (notif.NotificationKind == NotificationKind.RewardNotification)
                    ShowRewardNotification(notif);
                if (notif.NotificationKind == NotificationKind.FullscreenNotification)
                    ShowFullScreenNotification(notif);
                // Polls every 0.05 s until OnHideNotification runs at the end of the hide tween.
                while (_notificationsInProcess)
                {
                    yield return delay;
                }
                // Marked read only after display ends. The while condition is checked again
                // afterwards, so notifications queued meanwhile are shown in the same run.
                Game.State.NotificationManager.SetNotificationIsReaded(notif);
            }

            _notificationPanel.gameObject.SetActive(false);
            _notificationsInProcess = false;
            // Reset last so that a signal arriving after this point starts a fresh coroutine.
            _queueInProcess = false;
            yield return 0;
        }

        private void PlayNotificationSfx(ClientNotification notif)
        {
            // The common sound always plays. The switch adds at most one event-specific sound, and
            // events not listed get only the common one.
            _commonNotificationSfx.Play(this);
            switch (notif.NotificationEvent)
            {
                case NotificationEvent.DailyQuestCompleted:
                    _dailyQuestCompletedSfx.Play(this);
                    break;
                case NotificationEvent.DailyQuestCollected:
                    _dailyQuestCollectedSfx.Play(this);
                    break;
                case NotificationEvent.QuestCompleted:
                    _questCompletedSfx.Play(this);
                    break;
                case NotificationEvent.BuildingBuilded:
                    _buildingBuildedSfx.Play(this);
                    break;
                case NotificationEvent.BuildingUpgraded:
                    _buildingUpgradedSfx.Play(this);
                    break;
                case NotificationEvent.GemFused:
                    _gemFusedSfx.Play(this);
                    break;
                case NotificationEvent.ItemCrafted:
                    _itemCraftedSfx.Play(this);
                    break;
                case NotificationEvent.ResearchFinished:
                    _researchFinishedSfx.Play(this);
                    break;
                case NotificationEvent.ArmyResurrected:
                    _armyResurrectedSfx.Play(this);
                    break;
                case NotificationEvent.ArmyHealed:
                    _armyHealedSfx.Play(this);
                    break;
                case NotificationEvent.ArmyTrained:
                    _armyTrainedSfx.Play(this);
                    break;
                // A MarchDestination event uses the march-started sound.
                case NotificationEvent.MarchDestination:
                    _marchStartedSfx.Play(this);
                    break;
                case NotificationEvent.MarchReturned:
                    _marchReturnedSfx.Play(this);
                    break;
            }
        }

        private void ShowTextNotification(ClientNotification notif)
        {
            _notificationKind = NotificationKind.TextNotification;
            _notificationsInProcess = true;
            // Progress starts full; the TweenValue in OnShowNotification counts it down to 0 over
            // the display time.
            _showProgress = 1f;
            // A text notification shows reward items only when it carries a Reward.
            MessageText = notif.Message;
            if (notif.Reward != null)
                FillNotificationContent(notif);
            else
                _hasReward = false;

            RebindAll();
            ShowPanel();
        }

        private void ShowRewardNotification(ClientNotification notif)
        {
            _notificationKind = NotificationKind.RewardNotification;
            _notificationsInProcess = true;
            _showProgress = 1f;

            switch (notif.NotificationEvent)
            {
                // A gem fusion is worded as received; every other reward event gets the localized
                // reward label followed by a colon.
                case NotificationEvent.GemFused : MessageText = ScriptLocalization.Received; break;
                default : MessageText = ScriptLocalization.Reward + ":"; break;
            }
            FillNotificationContent(notif);
            RebindAll();
            ShowPanel();
        }

        private void FillNotificationContent(ClientNotification notif)
        {
            if (notif == null || notif.Reward == null)
            {
                _hasReward = false;
                return;
            }
            _hasReward = true;

            // Counts widgets created. Because the increment happens before the comparison, the
            // loop breaks after the eighth widget, so at most 8 rewards are shown.
            int i = 0;
            // When every reward has a Count of zero, no widgets are made and the reward panel
            // is not shown.
            if (!notif.Reward.Any(reward => reward.Count != 0))
            {
                _hasReward = false;
                return;
            }

            foreach (var item in notif.Reward)
            {
                // Zero-count rewards are skipped and do not count toward the limit of eight.
                if (item.Count == 0) continue;
                var itemWidget = Instantiate(_itemPrefab);
                itemWidget.transform.SetParent(_itemsContainer, false);
                itemWidget.Init(item, false, false);
                // Each widget is bound as soon as it is parented, since it is created after the
                // panel's own RebindAll.
                itemWidget.MakeBindReadyAndRebindAll();
                if (++i > 7) break;
            }
        }

        private void ShowFullScreenNotification(ClientNotification notif)
        {
        }

        private void OnShowNotification()
        {
            // Starts after the show tween finishes. It slides to the hide position over
            // _timeToHide, but only after waiting _timeShowDuration, so the panel stays visible
            // for that long.
            var position = TweenPosition.BeginForRectTransform(_notificationPanel.gameObject, _timeToHide, GetHidePosition());
            position.from = _notificationPanel.anchoredPosition;
            position.method = UITweener.Method.EaseInOut;
            position.delay = _timeShowDuration;
            position.onFinishedAction = OnHideNotification;

            // Runs over the same _timeShowDuration as the hide delay. It drives
            // NotificationShowProgress from 1 to 0 and rebinds on each step.
            var valueTween = TweenValue.Begin(_notificationPanel.gameObject, _timeShowDuration, 0, 0);
            valueTween.from = 1;
            valueTween.onValueChanged = SetShowProgressValue;
        }

        private void SetShowProgressValue(float value)
        {
            _showProgress = value;
            RebindAll();
        }

        private void OnHideNotification()
        {
            _notificationsInProcess = false;
        }

        private Vector3 GetShowPosition()
        {
            if (Game.IsPCVersion)
                return new Vector3(0, _visiblePositionY_PC, 0);
            // On non-PC builds the shown height equals the panel height. For example, a
            // sizeDelta.y of 200 gives (0, 200, 0).
            return new Vector3(0, _notificationPanel.sizeDelta.y, 0);
        }

        private Vector3 GetHidePosition()
        {
            if (Game.IsPCVersion)
                return new Vector3(0, _hidePositionY_PC, 0);
            // On non-PC builds the panel hides below the origin by 30% of its height. For example,
            // a height of 200 gives (0, -60, 0).
            return Vector3.zero - (Vector3.up * _notificationPanel.sizeDelta.y * 0.3f);
        }

        private void ShowPanel()
        {
            // Each tween begins from the panel's current anchored position, so a show that
            // interrupts a hide continues smoothly.
            var position = TweenPosition.BeginForRectTransform(_notificationPanel.gameObject, _timeToShow, GetShowPosition());
            position.from = _notificationPanel.anchoredPosition;
            position.method = UITweener.Method.EaseOut;
            position.delay = 0f;
            position.onFinishedAction = OnShowNotification;

            if (_tweenScale != null)
            {
                // Stops any scale tween left from the previous notification before resetting, so
                // the new shrink starts from full width.
                _tweenScale.transform.DOKill();
                _tweenScale.transform.localScale = Vector3.one;
                // Shrinks to zero width over the display time, starting once the slide-in time has
                // passed, in step with the progress value.
                _tweenScale.transform.DOScaleX(0, _timeShowDuration).SetDelay(_timeToShow);
            }
        }

        private void ClearContent()
        {
            foreach (Transform child in _itemsContainer)
            {
                // Destroy takes effect at the end of the frame, so the children are deactivated
                // first to hide them at once. Destroying while iterating is fine for the same
                // reason.
                child.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        private void OnDisable()
        {
            _lifetimeDefinition.Terminate();
            // Cleared so that after re-enabling, the next notification can start ShowQueue again
            // instead of being blocked by a stale flag.
            _queueInProcess = false;

            m_cachedRectTransform.anchoredPosition = GetHidePosition();
        }

        public void HideNotification()
        {
            // Empties the manager's queue, so after the current notification is marked read the
            // loop ends and the panel is deactivated.
            Game.State.NotificationManager.Clear();

            // Uses the shorter _timeToHideByClick. It takes over the panel's position tween and
            // ends in OnHideNotification, which releases the waiting coroutine.
            var position = TweenPosition.BeginForRectTransform(_notificationPanel.gameObject, _timeToHideByClick, GetHidePosition());
            position.from = _notificationPanel.anchoredPosition;
            position.method = UITweener.Method.EaseIn;
            position.delay = 0f;
            position.onFinishedAction = OnHideNotification;
        }

        private void Update()
        {
            // While a notification is showing, keeps this object above the bottom panel when that
            // panel is active. For example, with _notificationPanelSize 120 and _parentDeltaY 30,
            // an offsetMax.y of 80 gives y = max(120, 110) = 120, and an offsetMax.y of 150 gives
            // 180. When the bottom panel is inactive, the object goes back to the origin.
            if (_notificationsInProcess && _parentBottomPanel != null)
                m_cachedRectTransform.anchoredPosition = _parentBottomPanel.gameObject.activeSelf ?
                new Vector2(0, Mathf.Max(_notificationPanelSize, _parentBottomPanel.offsetMax.y + _parentDeltaY)) : Vector2.zero;
        }
    }
}
