/*
 * Keeps a short chat feed in step with the active chat. It rebuilds one Chat_MessageShort row for
 * each of the active chat's latest messages whenever the active chat changes, the component is
 * enabled, or a SwapSceneScreen animation finishes. Each rebuild destroys the old rows first and
 * then refreshes the bound chat icon. The buttons either open the Chat window on the tab for the
 * active chat or switch the active chat through the chat manager.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using JetBrains.Annotations;
using UnityEngine;

public class ClientChatController : APropertyBindableBehaviour
{
    [SerializeField]
    private Transform _itemsContainer;
    [SerializeField]
    private Chat_MessageShort _itemPrefab;

    private LifetimeDefinition _lifetimeDefinition;

    private void Start()
    {
        // Subscription lives until this component is destroyed, not just while it is enabled, so
        // it keeps firing after the object is disabled and refills the feed then too.
        _lifetimeDefinition = Lifetimes.Define(Game.Lifetime);
        Game.State.ChatManager.ListenActiveChat(_lifetimeDefinition.Lifetime, OnChatChanged);
    }

    private void OnDestroy()
    {
        // The definition is only set in Start, so the null check covers an object destroyed before
        // Start ran.
        _lifetimeDefinition?.Terminate();
    }
    [UsedImplicitly]
    [Bindable(ReturnType = typeof(ClientChatManager.ActiveChat))]
    Enum CurrentChat => Game.State.ChatManager.CurrentActiveChat;

    [UsedImplicitly]
    bool IsAlliance => Game.State.ChatManager.CurrentActiveChat == ClientChatManager.ActiveChat.AllianceChat;

    [UsedImplicitly]
    [Bindable]
    private AsyncSprite ChatTypeSprite
    {
        get
        {
            var currentChat = Game.State.ChatManager.CurrentActiveChat;
            return currentChat.LoadIcon();
        }
    }

    #region events
    private void OnEnable()
    {
        // The handler is added on enable and removed on disable, so a disabled feed ignores
        // scene-swap animations. The immediate fill catches up on anything that changed while it
        // was disabled.
        SwapSceneScreen.CustomOnAnimationFinished += FillMessages;
        FillMessages();
    }

    private void OnDisable()
    {
        SwapSceneScreen.CustomOnAnimationFinished -= FillMessages;
    }

    private void OnChatChanged()
    {
        FillMessages();
    }
    #endregion events

    private void FillMessages()
    {
        ClearContent();

        var messages = Game.State.ChatManager.LastActiveChatMessages;
        foreach(var msg in messages)
        {
            var item = Instantiate(_itemPrefab);
            item.transform.SetParent(_itemsContainer, false);
            item.gameObject.SetActive(true);
            item.Init(msg, IsAlliance);
        }
        // Only the icon is announced, because its getter loads the sprite for the current chat
        // afresh on each read.
        RaisePropertyChanged(nameof(ChatTypeSprite));
    }

    private void ClearContent()
    {
        foreach (Transform item in _itemsContainer)
        {
            // Destroy only takes effect at the end of the frame. Deactivating first hides the old
            // rows at once, so they never show beside the new ones.
            item.gameObject.SetActive(false);
            Destroy(item.gameObject);
        }
    }

    #region onclick
    public void OpenChatWindow()
    {
        // Chat kinds map to tab indices 0, 1 and 2 of the Chat window. Any other value opens
        // nothing.
        switch (Game.State.ChatManager.CurrentActiveChat)
        {
            case ClientChatManager.ActiveChat.KingdomChat:
                Game.UI.GetTab<Chat_CommonTab>(WindowId.Chat, 0).Open();
                break;
            case ClientChatManager.ActiveChat.LanguageChat:
                Game.UI.GetTab<Chat_LanguageTab>(WindowId.Chat, 1).Open();
                break;
            case ClientChatManager.ActiveChat.AllianceChat:
                Game.UI.GetTab<Chat_AllianceTab>(WindowId.Chat, 2).Open();
                break;
        }
    }

    public void SwitchActiveChat()
    {
        Game.State.ChatManager.SwitchActiveChat();
        RaisePropertyChanged(nameof(ChatTypeSprite));
    }
    #endregion onclick
}
