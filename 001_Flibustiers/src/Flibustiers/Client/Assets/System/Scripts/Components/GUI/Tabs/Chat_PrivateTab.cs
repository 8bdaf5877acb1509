/*
 * Runs a one-to-one chat with another player inside an infinite scroll list. Activation accepts
 * either a UserStats, used directly, or a UserId, whose info is fetched first. Either way it
 * resets the list, fills the responder widget and loads the conversation through the mail contacts
 * manager. Only then does it subscribe to new messages and bind. An incoming message for this
 * responder is appended to the rows and marks the chat read unless its sender passes IsPlayer. The
 * scroll asks for rows by index counted from the end of the list, choosing the player's or the
 * responder's prefab.
 */
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.Scripts.Components.GUI.Tabs.Chats;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using Map.Utils;
using UnityEngine;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityTools.Threading;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;


namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Chat_PrivateTab : AChatTab<Chat_PrivateMessage, PrivateMessageContainer>, IContentFiller
    {
        #region Private fields

        /// <summary>
        /// The other party of the open conversation. It is set from the UserId at activation and
        /// then overwritten with the id from the loaded user info.
        /// </summary>
        private UserId _responder;
        /// <summary>
        /// The last loaded mail list. Its message count drives GetItemCount, and its unread counter
        /// decides whether the chat is marked as read.
        /// </summary>
        private PrivateMailList _messages;
        /// <summary>
        /// Row data for the scroll. Rows are read from the end, so scroll index 0 maps to the last
        /// element.
        /// </summary>
        private List<PrivateMessageContainer> _items;

        #endregion

        #region Serialize fields

        [SerializeField]
        private Chat_PrivateMessage _chatItemMy;

        [SerializeField]
        private Chat_PrivateMessage _chatItemResp;

        [SerializeField]
        private UserInfoWidget _responserInfoWidget;

        [SerializeField]
        private InfiniteScroll _infiniteScroll;

        #endregion

        #region Public properties

        public UserId Responder
        {
            get { return _responder; }
        }

        #endregion

        #region Bind properties

        [Bindable]
        private bool IsFavorite
        {
            get { return Game.State.MailContactsManager.IsFavorite(_responder); }
        }

        #endregion

        #region Push to chat

        public void OpenWith(UserId userId)
        {
            OpenWindow(userId);
        }
        
        /// <summary>
        /// Accepts a UserStats or a UserId. Any other type gives a null id and is rejected. The
        /// player's own id is also rejected, so a chat cannot be opened with oneself.
        /// </summary>
        public override bool AvailableToShow(object data)
        {
            var userId = (data is UserStats)
                         ? (data as UserStats).UserInfo.UserId
                         : data as UserId;

            return userId != null && !Game.State.StartUserInfo.UserId.Id.Equals(userId.Id);
        }

        public void ShowChat(UserId userId)
        {
            // The object is activated before ActivateCore, so the tab is visible while its data
            // loads.
            gameObject.SetActive(true);
            ActivateCore(userId);
        }

        protected override void ActivateCore(object data)
        {
            if (data == null)
                return;

            Game.UI.Manager.SaveTabDataToHistory(data);

            // All list state is reset before loading, so rows from the previous conversation
            // cannot appear. The empty mail list keeps GetItemCount at 0 until the load completes.
            _itemsCache.Clear();
            _messages = new PrivateMailList();
            _messages.Messages = new List<PrivateMailEntry>();
            _items = new List<PrivateMessageContainer>();
            ClearContainer(_itemsContainer);
            _infiniteScroll.RebuildContent();
            
            if (data is UserStats)
            {
                InitUserInfo((data as UserStats).UserInfo);
                LoadPrivateMessages();
                
            }
            else
            {
                _responder = (data as UserId);
                // Loading stays true until InitUserInfo runs in the fetch callback.
                Loading = true;
                Game.Rpc.GetUserInfo(_responder).Then(userInfo =>
                                                           {
                                                               InitUserInfo(userInfo);
                                                               LoadPrivateMessages();
                                                           });
            }

            // Changes to the favorites list make the binding re-read IsFavorite. The subscription
            // lasts for the tab's Lifetime.
            Game.State.MailContactsManager.ListenFavoritesUsersListCahnged(Lifetime,
                                                                       () => RaisePropertyChanged("IsFavorite"));
        }

        private void InitUserInfo(UserInfoCropped info)
        {
            _responder = info.UserId;
            
            // The window title is set to the responder's name only outside the PC version.
            if (!Game.IsPCVersion)
                 ParentWindow.SetLocalizedTitle(info.UserName);

            Loading = false;
            _responserInfoWidget.Init(info);
            SendEnable = true;
        }

        private void LoadPrivateMessages()
        {
            Game.State.MailContactsManager.LoadPrivateMessages(_responder, messages =>
                                                                      {
                                                                          _messages = messages;
                                                                          // Each loaded message gets its own container, and
                                                                          // the scroll is refreshed so it asks for the new
                                                                          // rows.
                                                                          _messages.Messages.ForEach(item => _items.Add(new PrivateMessageContainer(item)));

                                                                          _infiniteScroll.RefreshContent();

                                                                          // The change subscription is made only after the
                                                                          // messages arrive, so new-message callbacks start
                                                                          // once the list has been filled.
                                                                          SubscribeToChatChanged(Lifetime);
                                                                          MakeBindReadyAndRebindAll();
                                                                          UserMenuContent.OnCopyName = OnCopyPlayerName;

                                                                          // Messages are marked as read only when the list
                                                                          // reports unread messages, using the second-user id
                                                                          // from the loaded list.
                                                                          if (_messages.UnreadMessages > 0)
                                                                              Game.State.MailContactsManager.MarkPrivateChatAsRead(_messages.SecondUserId);
                                                                      });
        }

        protected override void SubscribeToChatChanged(Lifetime lifetime)
        {
            Game.State.MailContactsManager.ListenPrivateMessageChanged(lifetime, OnChatChanged);
        }

        /// <summary>
        /// Rebuilds _items from the manager's current copy of the conversation on each call,
        /// replacing any containers added earlier.
        /// </summary>
        protected override IEnumerable<PrivateMessageContainer> GetChatMessages()
        {
            var mailList = Game.State.MailContactsManager.GetPrivateMessages(_responder);
            
            _items.Clear();
            mailList.Messages.ForEach(item => _items.Add(new PrivateMessageContainer(item)));
            return _items;
        }

        /// <summary>
        /// Reads the responder id from the window's history data, accepting either a UserId or a
        /// UserStats. For any other type the id stays null and is passed to the manager as it is.
        /// </summary>
        public override uint GetNotificationsCount()
        {
            UserId id = null;

            if (ParentWindow.HistoryData.Data is UserId)
                id = ParentWindow.HistoryData.Data as UserId;
            if (ParentWindow.HistoryData.Data is UserStats)
                id = (ParentWindow.HistoryData.Data as UserStats).UserInfo.UserId;

            return Game.State.MailContactsManager.GetPrivateMessages(id).UnreadMessages;
        }

        protected override void OnItemFilled(Chat_PrivateMessage _item, PrivateMessageContainer message)
        {
           _item.Init(message); 
        }

        protected override IUnityTask<BoolAck> PostChatMessage(string message)
        {
            // Unlike the kingdom and language tabs, the continuation only reports errors. It does
            // not clear the input or touch SendEnable.
            return Game.State.MailContactsManager.PostPrivateChatMessage(_responder, message)
                              .Then(res =>
                                    {
                                        if (!res.Result)
                                            Game.UI.Manager.ShowError(res.ErrorMessageId);
                                    });
        }

        private void OnChatChanged(UserId responderId, PrivateMailEntry message)
        {
            // Updates for other conversations are ignored.
            if (!responderId.Equals(_responder))
                return;

            if (!message.SenderUserId.IsPlayer())
                Game.State.MailContactsManager.MarkPrivateChatAsRead(_responder);
            
            _items.Add(new PrivateMessageContainer(message));
            _infiniteScroll.RefreshContent();
        }
        #endregion

        #region Protected methods

        protected override void OnClose()
        {
            // Closing only empties the row container; the loaded messages remain until the next
            // activation resets them.
            if (_itemsContainer != null)
                ClearContainer(_itemsContainer);
        }
        #endregion

        #region IInfiniteScroll implementation

        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            // Reuses the recycled object when one is given. Type 0 takes the player's prefab and
            // any other type takes the responder's.
            var item = obj ?? Instantiate(itemType == 0 ? _chatItemMy.gameObject : _chatItemResp.gameObject);
            if (index > GetItemCount())
                return null;

            var itemScript = item.GetComponent<Chat_PrivateMessage>();
            // Indexing is reversed: with 10 rows, index 0 reads _items[9] and index 9 reads
            // _items[0].
            OnItemFilled(itemScript, _items[_items.Count - index - 1]);
            
            return item;
        }

        public int GetItemCount()
        {
            return _messages == null ? 0 : _messages.Messages.Count;
        }

        public int GetItemType(int index)
        {
            // Uses the same reversed indexing as GetListItem, returning 0 for the player's own
            // messages and 1 for the responder's.
            return _items[_items.Count - index - 1].IsMyMessage ? 0 : 1;
        }

        public void SwitchFavoriteState()
        {
            // Toggles by writing the inverse of the current favorite state back to the contacts
            // manager.
            Game.State.MailContactsManager.SetFavorite(_responder, !IsFavorite);
        }

        #endregion
    }
}
