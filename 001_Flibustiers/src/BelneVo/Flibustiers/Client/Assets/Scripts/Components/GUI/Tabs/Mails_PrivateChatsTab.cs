/*
 * Lists the player's private mail chats in an infinite scroll and lets the user check rows to mark
 * them as read or remove them. The serialized flag picks whether the rows come from the manager's
 * favorites or its conversations. GetItemCount and GetListItem supply the rows, and each row goes
 * through SetupItem, which takes its check state from _checkedList and routes its check callback
 * to OnCheckChange. _checkedList is shared by every bindable counter and by the bulk actions, and
 * those actions clear it only after the manager acknowledges success. Activation subscribes to
 * chat and message changes, and each change drops the active row and refreshes the scroll; the
 * standalone subclass adds a highlighted active chat whose detail is opened.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;

namespace BelneVo.Flibustiers.Client.Assets.Scripts.Components.GUI.Tabs
{
    public class Mails_PrivateChatsTab : ATab, IContentFiller, IMailsItemsManager
    {
        /// <summary>
        /// Built from scratch only on the first activation, then refreshed after each change to the
        /// selection or to the manager's chats.
        /// </summary>
        [SerializeField] protected InfiniteScroll _infiniteScroll;
        /// <summary>
        /// Template that GetListItem clones when the scroll hands it no row to reuse.
        /// </summary>
        [SerializeField] private Mail_PrivateChatItem _itemPrefab;
        /// <summary>
        /// Row whose detail view is reopened on activation; it is reset to null on every chat or
        /// message change and is assigned by the standalone subclass.
        /// </summary>
        protected Mail_PrivateChatItem _currentActiveItem;

        /// <summary>
        /// Chooses which manager list _items reads, so every count, index and select-all below
        /// works on that one list.
        /// </summary>
        [SerializeField] private bool isFavorites; //Если письма в избранном (false, если в диалоге)

        public Mails_PrivateChatsTab()
        {
        }

        /// <summary>
        /// Письма, привязка.
        /// </summary>
        [Bindable]
        protected IEnumerable<PrivateMailList> _items => isFavorites ? State.MailContactsManager.GetFavorites : State.MailContactsManager.GetConversations;
        /// <summary>
        /// Set to true by OnCheckChange once anything is checked, and set to false only by Cancel
        /// or by the first activation.
        /// </summary>
        [Bindable] public bool ShowBottomPanel { get; set; }

        /// <summary>
        /// Выбрать всё
        /// </summary>
        [Bindable] public bool CheckAll
        {
            get
            {
                // Compares counts only; e.g. 3 chats with 3 checked gives true, while an empty
                // list gives false even though nothing is left unchecked.
                return _checkedList.Count == CountInList && _checkedList.Count > 0;
            }
            set
            {
                // _canCheckBindable is false while OnCheckChange raises its notifications, so a
                // value a binding writes back here during them is ignored.
                if (!_canCheckBindable)
                    return;
                // Clearing happens only when something is checked, while selecting always rebuilds
                // the whole selection.
                if (!value && _checkedList.Count > 0)
                    SetCheckedAll(value);
                if(value)
                    SetCheckedAll(value);
            }
        }

        /// <summary>
        /// Сколько писем
        /// </summary>
        public int CountInList
        {
            get
            {
                // Re-reads the manager's current list on each access, so the value can change
                // between two reads.
                return _items.Where(item => true).Count();
            }
        }

        /// <summary>
        /// Сколько писем выбрано
        /// </summary>
        [Bindable]
        public string CheckedCount
        {
            get
            {
                return _checkedList.Count.ToString();
            }
        }

        /// <summary>
        /// Можно ли отметить письма как прочитанные
        /// </summary>
        [Bindable] public bool CanMarkAsRead => _checkedList.Any(item => (item as PrivateMailList).UnreadMessages != 0);

        /// <summary>
        /// Можно ли удалить письма
        /// </summary>
        [Bindable]
        public bool CanRemove
        {
            get
            {
                return _checkedList.Count > 0;
            }
        }

        /// <summary>
        /// Пуст ли список писем.
        /// </summary>
        [Bindable]
        private bool NoMessages
        {
            get
            {
                return _items.Count() == 0;
            }
        }

        protected override void ActivateCore(object data)
        {
            // Only the first opening resets the selection and the bottom panel and rebuilds the
            // scroll; later openings keep the checks as they were.
            if (IsFirstTimeOpened)
            {
                ShowBottomPanel = false;
                _checkedList.Clear();
                _infiniteScroll.RebuildContent();
                IsFirstTimeOpened = false;
            }
            if(_currentActiveItem != null)
                _currentActiveItem.OpenDetailInfo();
            // Both handlers react in the same way, clearing the active row and refreshing the
            // scroll.
            State.MailContactsManager.ListenPrivateChatCahnged(Lifetime, OnPrivateChatChanged);
            State.MailContactsManager.ListenPrivateMessageChanged(Lifetime, OnPrivateMessageChanged);
            base.ActivateCore(data);
            // Rebinds last, after base activation, so the bound counters read the state set up
            // above.
            MakeBindReadyAndRebindAll();
        }

        /// <summary>
        /// Количество непрочитанных писем
        /// </summary>
        /// <returns></returns>
        public override uint GetNotificationsCount()
        {
            // Sums over GetPrivateChats rather than over the list this tab shows, so the badge
            // does not depend on isFavorites; the total is cast to uint.
            return (uint)State.MailContactsManager.GetPrivateChats.Sum(chat => chat.UnreadMessages);
        }

        private void OnPrivateChatChanged(PrivateMailList chat)
        {
            // With no active row, the standalone subclass's SetupItem picks one again as the
            // refreshed rows are set up.
            _currentActiveItem = null;
            _infiniteScroll.RefreshContent();
        }

        private void OnPrivateMessageChanged(UserId userId, PrivateMailEntry chat)
        {
            // The user id and entry are not used; any message change is handled like a chat
            // change.
            _currentActiveItem = null;
            _infiniteScroll.RefreshContent();
        }

        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            // A null obj means there is no row to recycle, so a new one is cloned from the prefab.
            obj = obj ?? UnityEngine.Object.Instantiate(_itemPrefab.gameObject);
            // ElementAt re-reads the manager's list on each call, so the index is only valid
            // against its current contents. A recycled row may now show another chat, so it is
            // set up as new: its check state and check callback follow this chat.
            var item = _items.ElementAt(index);
            SetupItem(obj, item, isNew: true);
            return obj;
        }

        /// <summary>
        /// With isNew false, new data is only pushed into the row through Setup; with isNew true,
        /// the check state is also re-read and the check callback is rewired. GetListItem always
        /// passes true.
        /// </summary>
        public virtual void SetupItem(GameObject obj, object data, bool isNew)
        {
            var mailItem = obj.GetComponent<AMailItem>();
            if (!isNew)
            {
                mailItem.Setup(data);
            }
            else
            {
                mailItem.Init(data, ItemIsChecked(data));
                // The lambda captures data, so a later toggle on this row checks or unchecks the
                // chat the row was set up with.
                mailItem.OnCheckedChanged = (bool isChecked) => { OnCheckChange(data, isChecked); };
            }
        }

        public int GetItemCount()
        {
            return _items.Count();
        }

        public int GetItemType(int index)
        {
            // All rows share a single type, 0.
            return 0;
        }

        /// <summary>
        /// Колеекция выбранных писем
        /// </summary>
        protected List<object> _checkedList = new List<object>();

        /// <summary>
        /// Read by the CheckAll setter; it is false only while OnCheckChange raises its
        /// notifications.
        /// </summary>
        private bool _canCheckBindable = true;

        /// <summary>
        /// выбрать письмо
        /// </summary>
        /// <param name="target"></param>
        /// <param name="isChecked"></param>
        public void OnCheckChange(object target, bool isChecked)
        {
            // A null target skips the list update but still refreshes the bound values. Both tests
            // check the list first, so checking an already checked chat, or unchecking one that
            // isn't checked, changes nothing.
            if (target != null)
            {
                if (!_checkedList.Contains(target) && isChecked)
                    _checkedList.Add(target);
                if (_checkedList.Contains(target) && !isChecked)
                    _checkedList.Remove(target);
            }

            // Dropping back to 0 checks leaves the panel shown until Cancel hides it.
            if (_checkedList.Count > 0)
                ShowBottomPanel = true;
            _canCheckBindable = false;
            RaisePropertyChanged(nameof(ShowBottomPanel));
            RaisePropertyChanged(nameof(CheckedCount));
            RaisePropertyChanged(nameof(CheckAll));
            RaisePropertyChanged(nameof(CanMarkAsRead));
            RaisePropertyChanged(nameof(CanRemove));
            _canCheckBindable = true;
        }

        /// <summary>
        /// Выбирати ли письмо
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool ItemIsChecked(object target)
        {
            // Because of the cast, a target of another type is looked up as null, and
            // OnCheckChange never stores null, so such a target reads as unchecked.
            return _checkedList.Contains(target as PrivateMailList);
        }

        /// <summary>
        /// Поменять состояние всех
        /// </summary>
        /// <param name="chackAll"></param>
        public void SetCheckedAll(bool chackAll)
        {
            if (chackAll)
            {
                // Clearing before copying keeps any chat from being listed twice; e.g. 5 chats
                // with 2 already checked ends with exactly 5 checked.
                _checkedList.Clear();
                _items.ToList().ForEach(item =>
                {
                    _checkedList.Add(item);
                });
            }
            else
            {
                _checkedList.Clear();
            }

            // Rebinds the counters, then refreshes the scroll so the rows are drawn again.
            RebindAll();
            _infiniteScroll.RefreshContent();
        }

        /// <summary>
        /// Отметить письма как прочитанные 
        /// </summary>
        public void MarkAsRead()
        {
            List<UserId> markList = new List<UserId>();
            // Collects the other user's id for each checked chat that still has unread messages,
            // so chats that are already read are left out of the request.
            for (int i = _checkedList.Count - 1; i >= 0; i--)
            {
                var item = _checkedList[i] as PrivateMailList;
                if (item.UnreadMessages == 0)
                    continue;
                markList.Add(item.SecondUserId);
            }

            if (markList.Count > 0)
            {
                // On success, every checked chat has its unread count set to 0 locally, so the
                // counters and CanMarkAsRead update right away; on failure, the selection and the
                // counts are kept.
                State.MailContactsManager.MarkPrivateChatsAsRead(markList).Then(ack =>
                {
                    if (ack.Result)
                    {
                        _checkedList.ForEach(item => {
                            (item as PrivateMailList).UnreadMessages = 0;
                        });
                        _checkedList.Clear();
                        _infiniteScroll.RefreshContent();
                        RebindAll();
                    }
                });
            }
            else
            {
                // With nothing to send, no request is made and the selection is just cleared.
                _checkedList.Clear();
                _infiniteScroll.RefreshContent();
                RebindAll();
            }
        }

        /// <summary>
        /// Удалить письма
        /// </summary>
        public void Remove()
        {
            // Chats are removed by the other user's id; if the manager reports failure, the
            // selection is kept.
            var removeList = _checkedList.Select(item => (item as PrivateMailList).SecondUserId).ToList();
            State.MailContactsManager.RemovePrivateChats(removeList).Then(ack =>
            {
                if (ack.Result)
                {
                    _checkedList.Clear();
                    _infiniteScroll.RefreshContent();
                    RebindAll();
                }
            });
        }

        /// <summary>
        /// Закрыть кнопки выбора писем
        /// </summary>
        public void Cancel()
        {
            ShowBottomPanel = false;
            // Goes through the CheckAll setter, which clears the selection and refreshes the
            // scroll only when something is checked.
            CheckAll = false;
            RebindAll();
        }
    }
}

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    /// <summary>
    /// Adds an active chat: clicking a row makes its user the active one, rows for that user are
    /// flagged active, and the active row gets its detail opened.
    /// </summary>
    public class Mails_PrivateChatsStandaloneTab : BelneVo.Flibustiers.Client.Assets.Scripts.Components.GUI.Tabs.Mails_PrivateChatsTab
    {
        /// <summary>
        /// Kept across refreshes and matched by its Id value; it stays null until a row is clicked.
        /// </summary>
        private UserId _currentActiveUser;

        protected override void ActivateCore(object data)
        {
            if (_currentActiveItem != null)
                _currentActiveItem.OpenDetailInfo();
            base.ActivateCore(data);
        }

        public override void SetupItem(GameObject obj, object data, bool isNew)
        {
            Mail_PrivateChatItem mailItem = obj.GetComponent<Mail_PrivateChatItem>();
            
            if (!isNew)
            {
                // Matching is by Id value, so two different UserId objects with the same Id both
                // count as the active user.
                mailItem.IsActive = (_currentActiveUser != null && mailItem.UserId.Id == _currentActiveUser.Id);
                mailItem.Setup(data);
            }                
            else
            {
                PrivateMailList chat = data as PrivateMailList;
                // A new row's active flag comes from the chat's SecondUserId, compared by Id in
                // the same way as above.
                mailItem.Init(data, ItemIsChecked(data), _currentActiveUser != null && chat.SecondUserId.Id == _currentActiveUser.Id);
                mailItem.OnCheckedChanged = (bool isChecked) => { OnCheckChange(data, isChecked); };
                // Click is added with +=; Init has dropped the row's earlier handlers, so a reused
                // row does not stack extra handlers.
                mailItem.Click += ()=> {ShowActiveDialog(mailItem); };
            }

            // While nothing is active, the first row built (or, once a user is chosen, that user's
            // row) opens its detail, which gives a default selection after each reset.
            if (_currentActiveItem == null && (_currentActiveUser == null || (data as PrivateMailList).SecondUserId.Id == _currentActiveUser.Id))
            {
                _currentActiveItem = mailItem;
                _currentActiveItem.OpenDetailInfo();
            }
        }

        /// <summary>
        /// Setting both the row and the user before the refresh keeps _currentActiveItem non-null,
        /// so SetupItem does not pick a default row; the refresh then redraws the active flags.
        /// </summary>
        private void ShowActiveDialog(Mail_PrivateChatItem item)
        {
            _currentActiveItem = item;
            _currentActiveUser = item.UserId;
            _infiniteScroll.RefreshContent();
        }
    }
}
