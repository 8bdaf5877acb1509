/*
 * Shows the messages of whichever chat the chat manager marks as active, lets the player switch
 * chats through tab components, and posts new messages. Start fills the list, ties the chat-change
 * callbacks to a lifetime that OnDestroy ends, initialises the tabs, binds, and then collapses the
 * window. Every chat or tab change clears the item container and builds one entry per message.
 * Hide and Restore tween the window, bottom bar, arrow and scroll area together, and switch
 * scrolling off or on along with a lock image. Sending from the button or by Enter cleans and
 * censors the text, and SendEnable stays false until the post settles.
 */
using System.Collections.Generic;
using Binding;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.PC
{
    public class PCChatWidget : APropertyBindableBehaviour
    {
        /// <summary>
        /// Parent of the message entries; FillMessages and ClearContent treat every child of it as
        /// a chat entry.
        /// </summary>
        [SerializeField] private Transform                   _itemsContainer;
        [SerializeField] private RectTransform               _buttonsArrow;
        /// <summary>
        /// Entry prefab for messages whose user id is the local player's; _itemPrefabOther is used
        /// for all other messages.
        /// </summary>
        [SerializeField] private Chat_Message                _itemPrefabMy;
        [SerializeField] private Chat_Message                _itemPrefabOther;
        [SerializeField] private GameObject                  _lockImage;
        [SerializeField] private InputFieldEx                _inputField;
        private RectTransform                                _windowRect;

        /// <summary>
        /// The scroll area; its offsetMin.y is tweened to 120 when restored and 0 when collapsed,
        /// matching the 120 units the bottom bar moves down by.
        /// </summary>
        [SerializeField] private RectTransform               _scrollRect;
        [SerializeField] private RectTransform               _bottomRect;
        private ScrollRect                                   _scroll;
        private string     _messageText = string.Empty;
        private bool       _enterPressed;
        private LifetimeDefinition _lifetimeDefinition;


        [SerializeField, Space(5)]
        private List<PCChatWidgetTab>                        _tabs = new List<PCChatWidgetTab>();
        /// <summary>
        /// Setting it notifies bindings; Update and OnSendClick read it to decide whether there is
        /// anything to send.
        /// </summary>
        [Bindable]
        protected string MessageText
        {
            get { return _messageText; }
            set { _messageText = value; RaisePropertyChanged("MessageText");}
        }

        /// <summary>
        /// Assigning it raises no notification, so callers follow it with RaisePropertyChanged or
        /// RebindAll for bindings to see the change.
        /// </summary>
        [Bindable]
        protected bool SendEnable { get; set; }
        
        /// <summary>
        /// Heights for the collapsed and restored window; _tweenTime is the duration shared by
        /// every Hide and Restore tween.
        /// </summary>
        private float      _minWindowSize = 130;
        private float      _maxWindowSize = 630;
        private float      _tweenTime = 0.3f;
        /// <summary>
        /// Holds the target state rather than the finished tween: it flips as soon as Hide or
        /// Restore starts, so HideOrRestore during a tween reverses direction.
        /// </summary>
        private bool _IsRestored = true;
        [Bindable]
        private bool IsRestored => _IsRestored;

        /// <summary>
        /// True only when the player has no alliance id while the alliance chat is active; bindings
        /// pick it up on each rebind, as in OnChatChanged.
        /// </summary>
        [Bindable] private bool NoAlliance => Game.State.AlliancesManager.UserAllianceId == null && Game.State.ChatManager.CurrentActiveChat == ClientChatManager.ActiveChat.AllianceChat;

        /// <summary>
        /// Both chat callbacks end when this widget is destroyed, and the tab states are set before
        /// the first rebind so bindings see the correct active tab.
        /// </summary>
        private void Start()
        {
            SendEnable = true;
            _scroll = _scrollRect.GetComponent<ScrollRect>();
            _windowRect = GetComponent<RectTransform>();

            FillMessages();
            _lifetimeDefinition = Lifetimes.Define(Game.Lifetime);
            Game.State.ChatManager.ListenActiveChat(_lifetimeDefinition.Lifetime, OnChatChanged);
            Game.State.ChatManager.SubscribeOnManagerInitedAction(_lifetimeDefinition.Lifetime, OnChatChanged);
            // Assigned on the type, so one handler is shared, and the widget started last receives
            // copied names.
            UserMenuContent.OnCopyName = OnCopyPlayerName;
            _tabs.ForEach(tab =>
            {
                tab.Init(OnSwitchTab);
                // Marks the tab for the current chat before the first bind; the setter animates a
                // tab only when its state actually changes.
                tab.IsActive = tab.ChatKind == Game.State.ChatManager.CurrentActiveChat;
            });
            MakeBindReadyAndRebindAll();
            // Collapses at startup; since this sets _IsRestored to false, the first HideOrRestore
            // afterwards restores.
            Hide();
        }

        private void OnDestroy()
        {
            _lifetimeDefinition?.Terminate();
        }
        
        private void OnSwitchTab(ClientChatManager.ActiveChat kind)
        {
            // The manager's active chat is set first so that ActiveChatMessages, read in
            // FillMessages, returns the new chat's messages.
            Game.State.ChatManager.CurrentActiveChat = kind;
            _tabs.ForEach(tab =>
            {
                tab.IsActive = tab.ChatKind == Game.State.ChatManager.CurrentActiveChat;
            });

            FillMessages();
        }

        private void OnChatChanged()
        {
            // Rebinding first refreshes values such as NoAlliance before the tab icons and the
            // message list are updated.
            RebindAll();
            _tabs.ForEach(tab => tab.RefreshTab());
            FillMessages();
        }

        private void FillMessages()
        {
            ClearContent();
            foreach (var item in Game.State.ChatManager.ActiveChatMessages)
            {
                // Passing false for worldPositionStays keeps the prefab's local layout under the
                // container.
                var entry = Instantiate(GetItemPrefab(item),_itemsContainer, false);
                // Activated explicitly, so the prefabs may be stored inactive.
                entry.gameObject.SetActive(true);

                entry.MakeBindReadyAndRebindAll();
            }
        }

        private Chat_Message GetItemPrefab(ClientChatMessageEntry item)
        {
            // A message whose UserId is the local player's gets the "my" layout; every other
            // message gets _itemPrefabOther.
            return Game.State.IsPlayer(item.UserId) ? _itemPrefabMy : _itemPrefabOther;
        }

        private void ClearContent()
        {
            foreach (Transform item in _itemsContainer)
            {
                // Destroy only takes effect after the current frame, so deactivating first hides
                // the old entries at once while FillMessages adds new ones in the same call.
                item.gameObject.SetActive(false);
                Destroy(item.gameObject);
            }
        }

        public void SwitchChat()
        {
            // Unlike OnSwitchTab, this neither updates the tabs nor refills the list here.
            Game.State.ChatManager.SwitchActiveChat();
        }

        public void HideOrRestore()
        {
            if (_IsRestored)
                Hide();
            else
                Restore();
        }
        
        private void Hide()
        {
            _IsRestored = false;
            // Collapsing tweens the height to 130, moves the bottom bar down to -120, turns the
            // arrow to 90 degrees and shrinks the scroll inset to 0, all over 0.3 seconds.
            _windowRect.DOSizeDelta(new Vector2(_windowRect.sizeDelta.x, _minWindowSize), _tweenTime);
            _bottomRect.DOAnchorPosY(-120, _tweenTime);
            _buttonsArrow.DORotate(new Vector3(0, 0, 90), _tweenTime);
            DOTween.To(() => _scrollRect.offsetMin.y, y => SetScrollRectSize(y), 0, _tweenTime);
            // The view scrolls to its bottom (normalized y 0), and only once that tween finishes
            // is scrolling turned off and the lock image shown.
            DOTween.To(() => _scroll.normalizedPosition.y, y => SetScrollPosition(y), 0, _tweenTime).OnComplete(() =>
            {
                _scroll.enabled = false;
                _lockImage.SetActive(true);
            });
        }

        private void Restore()
        {
            _IsRestored = true;
            _windowRect.DOSizeDelta(new Vector2(_windowRect.sizeDelta.x, _maxWindowSize), _tweenTime);
            _bottomRect.DOAnchorPosY(0, _tweenTime);
            _buttonsArrow.DORotate(new Vector3(0, 0, -90), _tweenTime);
            // Scrolling is switched back on and the lock removed only after the inset reaches 120;
            // the scroll position stays where Hide left it.
            DOTween.To(() => _scrollRect.offsetMin.y, y => SetScrollRectSize(y), 120, _tweenTime).OnComplete(() =>
            {
                _scroll.enabled = true;
                _lockImage.SetActive(false);
            });
        }

        private void SetScrollRectSize(float y)
        {
            // offsetMin is a struct value, so it is changed on a copy and assigned back;
            // SetScrollPosition does the same with normalizedPosition.
            var rect = _scrollRect.offsetMin;
            rect.y = y;
            _scrollRect.offsetMin = rect;
        }
        
        private void SetScrollPosition(float y)
        {
            var position = _scroll.normalizedPosition;
            position.y = y;
            _scroll.normalizedPosition = position;
        }
        
        public void OnAddClick()
        {
            // Opens the markers tab on the main map in select mode; the point the player picks is
            // passed to OnSelectLOcation.
            Game.UI.GetTab<Kingdom_MarkersTab>(WindowId.Markers, KingdomMapManager.View.MAIN_MAP).OpenForSelect(OnSelectLOcation);
        }
        
        public void OnSelectLOcation(Point location)
        {
            // Appends the coordinates with no separator: a point with x 12 and y 40 adds "12:40"
            // right after any existing text.
            _inputField.text += $"{location.x}:{location.y}";
        }
        
        protected virtual void OnCopyPlayerName(string playerName)
        {
            // Pads the name with spaces so it stays apart from the surrounding words.
            _inputField.text += $" {playerName} ";
        }
        
        private void Update()
        {
            // Enter to send
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                // _enterPressed latches a held key, so one press sends at most once; it is set
                // only while SendEnable is true and is cleared on key-up of either Enter key.
                if(SendEnable)
                    if (!_enterPressed)
                    {
                        // Enter sends only when there is text and the input field has focus;
                        // otherwise the press is just latched.
                        if (!ChatUtils.MessageIsEmpty(MessageText) && _inputField.IsSelected)
                            OnSendClick();
                        _enterPressed = true;
                    }
            }

            if (Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Return))
                _enterPressed = false;
        }

        /// <summary>
        /// While a post is pending SendEnable stays false, which blocks Enter-to-send; it becomes
        /// true again when the post succeeds or fails.
        /// </summary>
        public void OnSendClick()
        {
            // When ChatUtils reports the text as empty, the field is reset and nothing is posted.
            if (ChatUtils.MessageIsEmpty(MessageText))
            {
                MessageText = string.Empty;
                RaisePropertyChanged("MessageText");
                return;
            }

            SendEnable = false;
            RaisePropertyChanged("SendEnable");

            // Normalizing comes before censoring, so the posted text can differ from what the
            // player typed.
            var text = ChatUtils.NormalizeMessage(MessageText);
            text = ChatUtils.WordsCensor(text);

            Game.State.ChatManager.PostMessageToActiveChat(text)
                .Then((req) =>
                      {
                          // On success the field is cleared and refocused for the next message; on
                          // failure the text is kept and only sending is enabled again.
                          MessageText = string.Empty;
                          SendEnable = true;
                          _inputField.ActivateInputField();
                          RebindAll();
                      },
                      ex =>
                      {
                          SendEnable = true;
                          RebindAll();
                      });
        }
    }
}
