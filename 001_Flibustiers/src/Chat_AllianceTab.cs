/*
 * Runs the alliance chat tab on top of AChatTabNew. It makes alliance chat the active chat when
 * the player has an alliance, and supplies the alliance versions of cache clearing, subscriptions,
 * history paging, message listing and posting. Bound properties expose membership, the alliance
 * name with its tag, the banner and an alert shown when the user is punished by the alliance.
 */
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityTools.Threading;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using UnityEngine;
using Lifetime = BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime;
using BelneVo.Flibustiers.Common.Utils;
using Core = Flibustiers.Client.Assets.System.Core;

public class Chat_AllianceTab : AChatTabNew, IContentFiller
{
    [SerializeField]
    private Transform _punishedAlert;

    [Bindable]
    private bool InClan
    {
        get
        {
            // Membership means only that UserAllianceInfo is not null. Outside an alliance,
            // AllianceName is an empty string and Banner is null.
            return Core.Game.State.AlliancesManager.UserAllianceInfo != null;
        }
    }

    [Bindable]
    private string AllianceName
    {
        get
        {
            return !InClan ? string.Empty : Core.Game.State.AlliancesManager.UserAllianceInfo.GetNameWithTag();
        }
    }

    [Bindable]
    private AllianceBanner Banner
    {
        get
        {
            return !InClan ? null : Core.Game.State.AlliancesManager.UserAllianceInfo.AllianceBanner;
        }
    }

    [Bindable]
    private bool ShowPunishedAlert
    {
        get
        {
            return Core.Game.State.StartUserInfo.IsPunishedByAlliance();
        }
    }

    protected override bool UseBanAndWarning
    {
        get
        {
            return false;
        }
    }

    protected override void ActivateCore(object data)
    {
        // With no alliance, the active chat is left unchanged before the base activation runs.
        if (Core.Game.State.AlliancesManager.UserAllianceInfo != null)
        {
            Core.Game.State.ChatManager.CurrentActiveChat = ClientChatManager.ActiveChat.AllianceChat;
        }

        base.ActivateCore(data);
    }

    protected override void ClearCacheIfNeeded()
    {
        // The cache is cleared only when the manager flags it. The item cache is emptied and
        // _lastTimeUtcTicks is reset to 0, then the manager is told the alliance cache is cleared.
        if (Core.Game.State.ChatManager.NeedClearCache(ClientChatManager.ActiveChat.AllianceChat))
        {
            _itemsCache.Clear();
            _lastTimeUtcTicks = 0;
            Core.Game.State.ChatManager.CacheIsCleared(ClientChatManager.ActiveChat.AllianceChat);
        }
    }

    protected override void SubscribeToChatChanged(Lifetime lifetime)
    {
        Core.Game.State.ChatManager.ListenAllianceChatChange(lifetime, OnChatChanged);
        Core.Game.State.ChatManager.ListenAllianceChatHistoryChange(lifetime, OnChatReceiveHistory);
        // These two subscriptions use the tab's Lifetime, not the lifetime parameter. Being
        // expelled navigates back, and a rank change rebinds every property.
        Core.Game.State.AlliancesManager.SubscribeOnExpelFromAlliance(Lifetime, () => Core.Game.UI.Manager.Back(true));
        Core.Game.Rpc.Notifications.SubscribeAllianceRankChanged(Lifetime, (notif) =>
                {
                    RebindAll();
                });
    }

    protected override void LoadMoreHistory(long lastMessageTime)
    {
        Core.Game.State.ChatManager.GetAllianceChatHistory(lastMessageTime);
    }

    protected override IEnumerable<ClientChatMessageEntry> GetChatMessages()
    {
        return Core.Game.State.ChatManager.GetAllianceChatMessages;
    }

    protected override IUnityTask<BoolAck> PostChatMessage(string message)
    {
        return Core.Game.State.ChatManager.PostAllianceChatMessage(message)
                .Then(res =>
                {
                    // Whatever the result, the input is emptied and sending is re-enabled. An
                    // error id is shown only when the post fails.
                    MessageText = string.Empty;
                    _sendEnable = true;
                    RaisePropertyChanged("MessageText");
                    RaisePropertyChanged("SendEnable");
                    if (!res.Result)
                    {
                        Core.Game.UI.Manager.ShowError(res.ErrorMessageId);
                    }
                });
    }
}
