/*
 * Base for a chat tab driven by an InfiniteScroll, which pulls counts, types and views through
 * GetItemCount, GetItemType and GetListItem. _itemsCache holds message, line-break, loader and ban
 * entries merged by ChatUtils. Live messages enter through UpdateItem, which tracks the newest
 * timestamp so that later refills take only newer messages. Older pages enter through
 * OnChatReceiveHistory. When UseBanAndWarning is true, moderation state gates sending and drives
 * the ban and warning bindings. Activation may also open a chat-rules popup, and rejecting it
 * closes all windows.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityTools.Threading;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public abstract class AChatTabNew : ATab
    {
        // Keyboard frame for auto top resizing
        [SerializeField]
        LayoutElement KeyboardFrame;

        [SerializeField] protected InputField _inputField;
        [SerializeField] private InfiniteScroll _infiniteScroll;
        [SerializeField] private Transform _itemsContainer;

        [Header("Prefabs")]
        [SerializeField] private Chat_Message _prefabMyMessage;
        [SerializeField] private Chat_Message _prefabOtherMessage;
        [SerializeField] private ChatLineBreak _prefabLine;
        [SerializeField] private ChatPageLoader _prefabLoader;
        [SerializeField] private ChatLineBan _prefabBan;

        /// <summary>
        /// Newest message time seen so far; UpdateMessageItems skips every message at or before it.
        /// </summary>
        protected long _lastTimeUtcTicks;
        private bool _hasNewItems = false;

        protected abstract void SubscribeToChatChanged(Lifetime lifetime);
        protected abstract IEnumerable<ClientChatMessageEntry> GetChatMessages();
        protected abstract IUnityTask<BoolAck> PostChatMessage(string message);
        /// <summary>
        /// Local send flag; SendEnable combines it with the moderation ban.
        /// </summary>
        protected bool _sendEnable = true;
        protected abstract void LoadMoreHistory(long lastMessageTime);

        #region Bindable properties

        private string _messageText = string.Empty;

        [Bindable]
        protected string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                RaisePropertyChanged("MessageText");
            }
        }

        [Bindable]
        protected bool SendEnable
        {
            get
            {
                // Subclasses that turn moderation off see only the local flag, so a ban does not
                // block them.
                if (!UseBanAndWarning)
                {
                    return _sendEnable;
                }
                return _sendEnable && !Game.State.ModerationManager.IsBanned;
            }
        }
        [Bindable]
        private bool IsBanned
        {
            get
            {
                return UseBanAndWarning && Game.State.ModerationManager.IsBanned;
            }
        }

        [Bindable]
        private string UnbanTime
        {
            get
            {
                // Formats the ban banner with the moderation manager's unban time; this happens
                // whether or not a ban is active.
                return string.Format(I2.Loc.ScriptLocalization.ChatModerationBan_Banner, Game.State.ModerationManager.UnbanTime);
            }
        }
        [Bindable]
        private bool IsWarned
        {
            get
            {
                return UseBanAndWarning && Game.State.ModerationManager.IsWarned;
            }
        }

        protected virtual bool UseBanAndWarning => true;
        #endregion

        protected List<ChatMessageContainer> _itemsCache = new List<ChatMessageContainer>();

        protected override void ActivateCore(object data)
        {
            // Subclasses may empty the cache here; this runs before the refill, which adds only
            // messages newer than _lastTimeUtcTicks.
            ClearCacheIfNeeded();
            UpdateMessageItems();
            SubscribeToChatChanged(Lifetime);

            if (UseBanAndWarning)
            {
                Game.State.ModerationManager.ListenOnChatStatusChanged(Lifetime, RebindAll);
            }

            // Reset before the refresh so it reports only views built by this refresh without a
            // cached height; if any exist, a second refresh runs after the end of the frame.
            _hasNewItems = false;
            _infiniteScroll.RefreshContent();
            if (_hasNewItems)
            {
                Game.Run(WaitAndRefresh());
            }
            // Re-enables sending on every activation, even if an earlier post was still pending
            // when the tab was left.
            _sendEnable = true;
            UserMenuContent.OnCopyName = OnCopyPlayerName;
            MakeBindReadyAndRebindAll();

            if (Game.State.ChatManager.CanShowRulesPopup)
            {
                Game.UI.OpenPopup(PopupId.ChatRulesPopup,
                    new ChatRulesContent.Data()
                    {
                        _popupResult = OnRulesPopupResult
                    });
            }
        }

        global::System.Collections.IEnumerator WaitAndRefresh()
        {
            yield return new WaitForEndOfFrame();
            _infiniteScroll.RefreshContent();
        }

        protected virtual void ClearCacheIfNeeded()
        {
        }

        private void OnRulesPopupResult(bool isAccepted)
        {
            // Declining the rules closes every open window through the UI manager.
            if (!isAccepted)
            {
                Game.UI.Manager.CloseAll();
            }
        }

        protected virtual void OnChatChanged(ClientChatMessageEntry message)
        {
            UpdateItem(message);
            // Each live message refreshes the whole scroll content.
            _infiniteScroll.RefreshContent();
        }

        protected virtual void UpdateItem(ClientChatMessageEntry message)
        {
            // Keeps the maximum time, so an older message arriving late does not move the mark
            // back.
            if (_lastTimeUtcTicks < message.TimeUtcTicks)
            {
                _lastTimeUtcTicks = message.TimeUtcTicks;
            }

            ChatUtils.AddNewMessage(ref _itemsCache, message);
        }

        protected virtual void OnChatReceiveHistory(List<ClientChatMessageEntry> messages)
        {
            // Loader entries are dropped before the page is merged, and the received list is
            // reversed before ChatUtils.AddHistoryMessages; an empty page leaves the cache without
            // a loader.
            _itemsCache.RemoveAll(message => message.EntryType == ChatEntryType.Loader);
            messages.Reverse();

            if (messages.Count != 0)
            {
                ChatUtils.AddHistoryMessages(ref _itemsCache, messages);
            }

            _infiniteScroll.RefreshContent();
        }

        protected void UpdateMessageItems()
        {
            // Filters by timestamp rather than identity, so a message sharing the newest seen tick
            // is skipped.
            var currentMessageList = GetChatMessages().Where(m => m.TimeUtcTicks > _lastTimeUtcTicks).ToList();
            // Only a first fill gets a loader entry, built from the first new message and placed
            // ahead of the messages.
            if (_itemsCache.Count == 0 && currentMessageList.Count > 0)
            {
                _itemsCache.Add(ChatMessageContainer.CreateLoader(currentMessageList[0]));
            }
            foreach (var item in currentMessageList)
            {
                UpdateItem(item);
            }
        }

        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            // Scroll indices count from the end of the cache: with 5 entries, scroll index 0 reads
            // entry 4 and index 4 reads entry 0. GetItemType uses the same mapping, so the two
            // must stay in step.
            index = _itemsCache.Count - index - 1;
            switch ((ChatEntryType)itemType)
            {
                case ChatEntryType.Loader:
                    // A recycled view passed in as obj is reused, and a new one is instantiated
                    // only when obj is null; each branch expects the recycled object to carry that
                    // type's component.
                    obj = obj ?? Instantiate(_prefabLoader.gameObject);
                    var loader = obj.GetComponent<ChatPageLoader>();
                    loader.gameObject.SetActive(true);
                    // The loader is given the subclass's LoadMoreHistory callback and its own
                    // cache entry.
                    loader.Init(_itemsContainer, LoadMoreHistory, _itemsCache[index]);
                    break;
                case ChatEntryType.LineBreak:
                    obj = obj ?? Instantiate(_prefabLine.gameObject);
                    var line = obj.GetComponent<ChatLineBreak>();
                    line.gameObject.SetActive(true);
                    line.Init(_itemsCache[index].LineData);
                    break;
                case ChatEntryType.MessageMy:
                    obj = obj ?? Instantiate(_prefabMyMessage.gameObject);
                    var messMy = obj.GetComponent<Chat_Message>();
                    InitChatItem(messMy, _itemsCache[index]);
                    break;
                case ChatEntryType.MessageOther:
                    obj = obj ?? Instantiate(_prefabOtherMessage.gameObject);
                    var messOther = obj.GetComponent<Chat_Message>();
                    var otherMessageEntry = _itemsCache[index];
                    InitChatItem(messOther, otherMessageEntry);
                    break;
                case ChatEntryType.MessageBan:
                    obj = obj ?? Instantiate(_prefabBan.gameObject);
                    var banMess = obj.GetComponent<ChatLineBan>();
                    var banEntry = _itemsCache[index];
                    banMess.Init(banEntry.MessageUserName);
                    break;
            }
            return obj;
        }

        protected virtual void InitChatItem(Chat_Message item, ChatMessageContainer message)
        {
            item.gameObject.SetActive(true);
            item.Init(message);
            // A cached height is applied to the view directly; an entry without one sets
            // _hasNewItems, which ActivateCore uses to schedule the delayed refresh.
            if (message.CachedHeight > 0)
            {
                item.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, message.CachedHeight);
            }
            else
            {
                _hasNewItems = true;
            }
        }

        public int GetItemCount()
        {
            return _itemsCache.Count;
        }

        public int GetItemType(int index)
        {
            index = _itemsCache.Count - index - 1;
            var item = _itemsCache[index];
            return (int)item.EntryType;
        }

        public void SendChatMessage()
        {
            if (ChatUtils.MessageIsEmpty(MessageText))
            {
                MessageText = string.Empty;
                RaisePropertyChanged("MessageText");

                return;
            }
            // The button stays disabled until the post succeeds or fails.
            _sendEnable = false;
            // The SendEnable getter reads _sendEnable, so raising the change is enough to disable
            // the bound button.
            RaisePropertyChanged("SendEnable");

            var normalizedMessage = ChatUtils.NormalizeMessage(MessageText);
            normalizedMessage = ChatUtils.WordsCensor(normalizedMessage);

            // Success clears the text and re-enables sending; failure only re-enables sending and
            // keeps the typed text.
            PostChatMessage(normalizedMessage).Then(req =>
            {
                MessageText = string.Empty;
                _sendEnable = true;
                RebindAll();
            }, ex =>
            {
                _sendEnable = true;
                RebindAll();
            });
        }

        protected virtual void OnCopyPlayerName(string playerName)
        {
            _inputField.text += string.Format(" {0} ", playerName);
        }

        public void AddMarker()
        {
            Game.UI.GetTab<Kingdom_MarkersTab>(WindowId.Markers).OpenForSelect(OnSelectLOcation);
        }

        public void OnSelectLOcation(Point location)
        {
            // Appends "x:y" directly to the input, e.g. (12, 40) adds "12:40".
            _inputField.text += string.Format("{0}:{1}", location.x, location.y);
        }
    }
}
