/*
 * Connects the base chat tab to the kingdom-wide chat. Activation marks the kingdom chat as
 * current before the base class runs. The history, message listing, change subscription and
 * posting hooks all forward to the matching kingdom calls of the chat manager. A cache-clear
 * request from the manager empties the item cache and time marker and is then acknowledged. After
 * a post, the input is reset and sending re-enabled, with an error shown on failure.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityTools.Threading;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Chat_CommonTab : AChatTabNew, IContentFiller
    {
        #region Protected methods

        protected override void ActivateCore(object data)
        {
            // This is set before base.ActivateCore, so anything the base runs already sees the
            // kingdom chat as active.
            Game.State.ChatManager.CurrentActiveChat = ClientChatManager.ActiveChat.KingdomChat;
            base.ActivateCore(data);
        }

        protected override void ClearCacheIfNeeded()
        {
            if (!Game.State.ChatManager.NeedClearCache(ClientChatManager.ActiveChat.KingdomChat))
                return;

            _itemsCache.Clear();
            _lastTimeUtcTicks = 0;
            Game.State.ChatManager.CacheIsCleared(ClientChatManager.ActiveChat.KingdomChat);
        }

        protected override void SubscribeToChatChanged(Lifetime lifetime)
        {
            Game.State.ChatManager.ListenKingdomChatChange(lifetime, OnChatChanged);
            Game.State.ChatManager.ListenKingdomChatHistoryChange(lifetime, OnChatReceiveHistory);
        }

        protected override void LoadMoreHistory(Int64 lastMessageTime)
        {
            Game.State.ChatManager.GetKingdomChatHistory(lastMessageTime);
        }

        /// <summary>
        /// The global:: prefix is needed because this code sits inside a namespace with a System
        /// segment. Without it, System would resolve to that nested namespace instead of the root
        /// one.
        /// </summary>
        protected override global::System.Collections.Generic.IEnumerable<ClientChatMessageEntry> GetChatMessages()
        {
            return Game.State.ChatManager.GetKingdomChatMessages();
        }

        protected override IUnityTask<BoolAck> PostChatMessage(string message)
        {
            return Game.State.ChatManager.PostKingdomChatMessage(message)
                              .Then(res =>
                                    {
                                        MessageText = string.Empty;
                                        _sendEnable = true;
                                        RaisePropertyChanged("MessageText");
                                        RaisePropertyChanged("SendEnable");

                                        if (!res.Result)
                                            Game.UI.Manager.ShowError(res.ErrorMessageId);
                                    });
        }

        #endregion

    }
}
