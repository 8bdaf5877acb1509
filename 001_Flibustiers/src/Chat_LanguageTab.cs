/*
 * Drives the chat tab for the language channel by routing the base chat tab's hooks to the chat
 * manager's language-chat calls. On activation it first checks whether the chat language changed
 * since the last visit. If it did, it drops the cached items and resets the time marker. It then
 * marks the language chat as current and lets the base class proceed. A cache-clear request from
 * the manager is carried out and acknowledged. After a post, the input is emptied and sending is
 * re-enabled whatever the result, and an error is shown on failure.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityTools.Threading;
using System.Collections.Generic;

public class Chat_LanguageTab : AChatTabNew, IContentFiller
{
    #region Private fields

    /// <summary>
    /// Language string seen at the last activation. A mismatch on the next activation discards the
    /// cached messages, so items from another language are not kept.
    /// </summary>
    private string _lastChatLanguage = string.Empty;

    #endregion

    #region Public methods

    public override string GetIconKey()
    {
        return IconPreloader.GetRoundIconName(Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.Language);
    }

    #endregion

    #region Protected methods

    protected override void ActivateCore(object data)
    {
        if (_lastChatLanguage.Equals(Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.Language.ToString()) == false)
        {
            // The cache and the time marker are reset together, so the marker never refers to
            // messages that are no longer cached.
            _itemsCache.Clear();
            _lastTimeUtcTicks = 0;
            _lastChatLanguage = Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.Language.ToString();
        }

        // This is set before base.ActivateCore, so anything the base runs already sees the
        // language chat as active.
        Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.CurrentActiveChat = ClientChatManager.ActiveChat.LanguageChat;
        base.ActivateCore(data);
    }

    protected override void ClearCacheIfNeeded()
    {
        if (!Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.NeedClearCache(ClientChatManager.ActiveChat.LanguageChat))
            return;

        _itemsCache.Clear();
        _lastTimeUtcTicks = 0;
        // The manager is told the clear happened only after the local cache and time marker have
        // been reset.
        Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.CacheIsCleared(ClientChatManager.ActiveChat.LanguageChat);
    }

    protected override void SubscribeToChatChanged(Lifetime lifetime)
    {
        Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.ListenLanguageChatChange(lifetime, OnChatChanged);
        Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.ListenLanguageChatHistoryChange(lifetime, OnChatReceiveHistory);
    }

    protected override void LoadMoreHistory(Int64 lastMessageTime)
    {
        Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.GetLanguageChatHistory(lastMessageTime);
    }

    protected override IEnumerable<ClientChatMessageEntry> GetChatMessages()
    {
        return Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.GetLanguageChatMessages();
    }

    protected override IUnityTask<BoolAck> PostChatMessage(string message)
    {
        return Flibustiers.Client.Assets.System.Core.Game.State.ChatManager.PostLanguageChatMessage(message)
                          .Then(res =>
                                {
                                    // This runs after the post completes, on success or failure.
                                    // The input is emptied, sending is re-enabled, and the change
                                    // notifications push both values to the bound UI.
                                    MessageText = string.Empty;
                                    _sendEnable = true;
                                    RaisePropertyChanged("MessageText");
                                    RaisePropertyChanged("SendEnable");

                                    if (!res.Result)
                                        Flibustiers.Client.Assets.System.Core.Game.UI.Manager.ShowError(res.ErrorMessageId);
                                });
    }

    #endregion
}
