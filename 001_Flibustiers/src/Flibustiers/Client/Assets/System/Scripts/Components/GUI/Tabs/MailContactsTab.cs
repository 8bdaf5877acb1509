/*
 * Hosts the mail contacts sub-tabs (favorites, conversations and blacklist) in one content
 * container and shows unread badges for the first two. ShowTab stores the chosen index as
 * _currentState, gets the MailContacts tab with that index, then attaches and activates it.
 * Activation reopens the last stored sub-tab, and closing resets it to favorites. The badge values
 * are recomputed from the manager on every read.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Linq;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;



namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class MailContactsTab : ATab
    {
        [SerializeField] private Transform _contentContainer;
        private TabType _currentState;

        /// <summary>
        /// The values double as the tab indexes passed to UI.GetTab, so their order has to match
        /// the MailContacts tabs.
        /// </summary>
        private enum TabType
        {
            MailsFavoritesTab = 0,
            MailsConversationsTab = 1,
            MailsBlacklistTab = 2
        }

        /// <summary>
        /// Кол-во непрочитанных сообщений в избранном, привязка.
        /// </summary>
        [Bindable]
        private string favoritesUnreadMessages => FavoritesUngeadCount().ToString();
        [Bindable]
        private bool showFavoritesUnreadMessages => FavoritesUngeadCount() > 0;
        /// <summary>
        /// Кол-во непрочитанных писем (диалоги), привязка.
        /// </summary>
        [Bindable]
        private string conversationsUnreadMessages => ConversationsUngeadCount().ToString();
        [Bindable]
        private bool showConversationsUnreadMessages => ConversationsUngeadCount() > 0;

        /// <summary>
        /// Exposes the current sub-tab to bindings as a TabType.
        /// </summary>
        [Bindable(ReturnType = typeof(TabType))] private Enum State => _currentState;

        public override uint GetNotificationsCount()
        {
            return (uint)Game.State.MailContactsManager.GetPrivateChats.Sum(chat => chat.UnreadMessages);
        }

        public void Open(object activeTab = null)
        {
            OpenWindow(activeTab);
        }
        protected override void ActivateCore(object data)
        {
            // Reopens the sub-tab stored in _currentState, which is favorites (0) after a close.
            int openTabIndex = (int) _currentState;
            ShowTab(openTabIndex);
        }

        public virtual void ClearContent()
        {
        }

        public virtual void ShowChatWith(UserId userId)
        {
            UI.GetTab<Chat_PrivateTab>(WindowId.PrivateChat).OpenWith(userId);
        }

        public void ShowTab(int index)
        {
            _currentState = (TabType) index;
            var targetTab = UI.GetTab(WindowId.MailContacts, index);
            // An index with no tab still updates _currentState but attaches nothing.
            if (targetTab == null)
                return;
            
            targetTab.SetParentWindow(ParentWindow, _contentContainer);
            targetTab.Activate();
            RebindAll();
        }

        protected override void DeactivateCore()
        {
            // Records this tab in the UI history; PopupWillShown calls this too, so showing a
            // popup saves the tab in the same way.
            UI.Manager.SaveCurrentTabToHistory(this);
        }

        protected override void OnClose()
        {
            _currentState = TabType.MailsFavoritesTab;
        }

        public override void PopupWillShown()
        {
            DeactivateCore();
        }


        /// <summary>
        /// Посчитать кол-во непрочитанных сообщений в избранных
        /// </summary>
        /// <returns></returns>
        private int FavoritesUngeadCount()
        {
            // Cast to int for display; e.g. unread counts of 2 and 3 give "5" and make the badge
            // visible.
            return (int)Game.State.MailContactsManager.GetFavorites.Sum(chat => chat.UnreadMessages);
        }

        /// <summary>
        /// Посчитать кол-во непрочитанных сообщений в открытых чатах
        /// </summary>
        /// <returns></returns>
        private int ConversationsUngeadCount()
        {
            return (int)Game.State.MailContactsManager.GetConversations.Sum(chat => chat.UnreadMessages);
        }
    }
}
