/*
 * Popup of moderator actions on one chat message. Show stores the ChatMessageEntry and fetches the
 * author's user info into the widget asynchronously. The buttons then act on that stored message.
 * Some open follow-up popups (user menu, complaint, ban) with the message or its user id. Others
 * send warn or report RPCs that close the popup on success and show the server's error otherwise.
 * Show must run before any handler, since every handler reads _message.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;
using UnityEngine.UI;
using Binding;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
  public class ChatActionsContent : PopupContent
  {
    [SerializeField]
    private UserInfoWidget userInfo;
    private ChatMessageEntry _message;

    [Bindable]
    private bool IsModerator => Game.State.ModerationManager.IsModerator;

    protected override void Show(object data)
    {
      // Other data returns before base.Show, so the popup is not shown and _message keeps its
      // previous value.
      if (data == null || !(data is ChatMessageEntry))
        return;
      this._message = (ChatMessageEntry) data;
   
      Game.Rpc.GetUserInfo(this._message.UserId).Then(req => userInfo.Init(req));
      base.Show(data);
    }

    public void ShowUserMenu() => Game.UI.OpenPopup(PopupId.UserMenuPopup, this._message.UserId);

    public void OnСomplainClick()
    {
      Game.UI.OpenPopup(PopupId.ChatUserReportPopup, this._message);
    }

    public void OnWarningClick()
    {
      // The BanInfo TimeSpan field is filled with the message's UTC tick timestamp, not a
      // duration.
      BanInfo timeSpan = new BanInfo()
      {
        TimeSpan = this._message.TimeUtcTicks,
        UserId = this._message.UserId
      };
      Game.Rpc.InstantChatWarn(timeSpan).Then(ack =>
      {
        if (ack.Result)
          this.CloseSelf();
        else
          Game.UI.Manager.ShowError(ack.ErrorMessageId);
      });
    }
    
    public void OnBanClick()
    {
      Game.UI.OpenPopup(PopupId.ChatBanPopup, this._message);
    }
    
    public void OnReportClick()
    {
      // The support report bundles the message with the moderator's culture and the chat kind
      // currently open.
      ChatMessageInfo m = new ChatMessageInfo()
      {
        Message = this._message,
        Info = new ModeratorChat()
        {
          Culture = Game.State.ModerationManager.MyCulture,
          Chat = Game.State.ChatManager.ActiveChatKind,
        },
      };
      Game.Rpc.BlameMessageForSupport(m).Then(res =>
      {
        if (res.Result)
          CloseSelf();
        else
          Game.UI.Manager.ShowError(res.ErrorMessageId);
      });
    }
  }
}
