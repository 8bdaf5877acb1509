/*
 * Chat widget with a row of tabs, one per chat kind, above a feed of short message rows for the
 * active chat. Picking a tab writes its kind into the chat manager, re-marks which tab is active
 * and rebuilds the feed. A change reported by the manager rebuilds the feed and refreshes every
 * tab. Each rebuild ends with a full rebind, so the icon, the current chat and the no-alliance
 * notice all follow the new state.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.PC;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using JetBrains.Annotations;
using UnityEngine;

public class ClientChatWidget : APropertyBindableBehaviour
{
    [SerializeField]
    private Transform _itemsContainer;
    [SerializeField]
    private Chat_MessageShort _itemPrefab;
    [SerializeField]
    List<PCChatWidgetTab> _tabs = new List<PCChatWidgetTab>();

    private LifetimeDefinition _lifetimeDefinition;

    private void Start()
    {
        // The subscription ends when this widget is destroyed.
        _lifetimeDefinition = Lifetimes.Define(Game.Lifetime);
        Game.State.ChatManager.ListenActiveChat(_lifetimeDefinition.Lifetime, OnChatChanged);

        // Each tab gets OnSwitchTab as its callback and starts marked active only if its kind
        // equals the manager's current chat.
        _tabs.ForEach(tab =>
        {
            tab.Init(OnSwitchTab);
            tab.IsActive = tab.ChatKind == Game.State.ChatManager.CurrentActiveChat;
        });

        // Unity calls OnEnable before Start, so the feed has already been filled once by the time
        // bindings are readied here.
        MakeBindReadyAndRebindAll();
    }

    private void OnDestroy()
    {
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

    [UsedImplicitly]
    [Bindable]
    bool ShowNoAllianceText => IsAlliance
                              && Game.State.AlliancesManager.UserAllianceInfo == null;

    #region events
    private void OnEnable()
    {
        SwapSceneScreen.CustomOnAnimationFinished += FillMessages;
        FillMessages();
    }

    private void OnDisable()
    {
        SwapSceneScreen.CustomOnAnimationFinished -= FillMessages;
    }

    private void OnSwitchTab(ClientChatManager.ActiveChat kind)
    {
        Game.State.ChatManager.CurrentActiveChat = kind;
        // Tabs are compared against the value read back from the manager, not against kind itself.
        _tabs.ForEach(tab => tab.IsActive = tab.ChatKind == Game.State.ChatManager.CurrentActiveChat);
        FillMessages();
    }

    private void OnChatChanged()
    {
        FillMessages();
        _tabs.ForEach(tab => tab.RefreshTab());
    }
    #endregion events

    private void FillMessages()
    {
        ClearContent();

        var messages = Game.State.ChatManager.LastActiveChatMessages;
        foreach (var msg in messages)
        {
            var item = Instantiate(_itemPrefab);
            item.transform.SetParent(_itemsContainer, false);
            item.gameObject.SetActive(true);
            item.Init(msg, IsAlliance);
        }
        // A full rebind also refreshes ShowNoAllianceText and CurrentChat, not only the icon.
        RebindAll();
    }

    private void ClearContent()
    {
        foreach (Transform item in _itemsContainer)
        {
            item.gameObject.SetActive(false);
            Destroy(item.gameObject);
        }
    }

    #region onclick
    public void OpenChatWindow()
    {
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
        RebindAll();
    }
    #endregion onclick
}
