/*
 * Mail list entry for one private conversation. Setup stores its data as a PrivateMailList. The
 * bindables read the last message's time, text and sender, the partner's avatar and name, and the
 * unread count. Most getters return empty or false while no chat is set or it has no messages.
 * Activating the item replays a fade-in on the highlight image. Opening details first shows this
 * chat in the mail contacts tab.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts;
using Map.Utils;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public class Mail_PrivateChatItem : AMailItem
  {
    [SerializeField]
    private Image _animationImage;
    [SerializeField]
    private int _messageLength;
    private PrivateMailList _chat;
    private bool _isActive;

    [Bindable]
    public override string Time_dd_mm_yyyy => !this.HasAnyMessage ? string.Empty : this.LastMessage.TimeUtcTicks.ToDayMonthYearString();

    [Bindable]
    public override string Time_hh_mm => !this.HasAnyMessage ? string.Empty : this.LastMessage.TimeUtcTicks.ToHourMinutString();

    [Bindable]
    public string LastMessageText
    {
      get
      {
        // Newlines become spaces so the preview stays on one line.
        return !this.HasAnyMessage ? string.Empty : this.LastMessage.Text.Replace("\n", " ");
      }
    }

    [Bindable]
    public bool LastMessageFromMe => this.HasAnyMessage && MapUtility.IsPlayer(this.LastMessage.SenderUserId);

    [Bindable]
    public bool HasAnyMessage => this._chat != null && this._chat.Messages.Any<PrivateMailEntry>();

    [Bindable]
    public AsyncSprite Icon => this._chat == null ? null : IconPreloader.LoadAvatar(this._chat.UserAvatarInfo, true);

    [Bindable]
    public string Name => this._chat.SecondUserName;

    [Bindable]
    public override bool IsRead => this._chat != null && (int) this._chat.UnreadMessages == 0;

    [Bindable]
    public override bool IsActive
    {
      get => this._isActive;
      set
      {
        this._isActive = value;
        if (!this._isActive)
          return;
        // Kills any running tween on the image, then resets alpha to 0 and fades to 1 over 0.5
        // seconds, so repeated activation restarts the fade rather than stacking tweens.
        this._animationImage.DOKill();
        this._animationImage.color = new Color(1f, 1f, 1f, 0.0f);
        this._animationImage.DOFade(1f, 0.5f);
      }
    }

    [Bindable]
    public PrivateMailList MailList => this._chat;

    public UserId UserId => this._chat == null ? null : this._chat.SecondUserId;

    /// <summary>
    /// Last() throws on an empty list, so the bindables check HasAnyMessage before reading this.
    /// </summary>
    private PrivateMailEntry LastMessage => this._chat.Messages.Last<PrivateMailEntry>();

    public override void OpenDetailInfo()
    {
      if (this._chat != null)
        UI.GetTab<MailContactsTab>(WindowId.Mail, 2).ShowChatWith(this._chat.SecondUserId);
      base.OpenDetailInfo();
    }

    public override void Setup(object data)
    {
      // The cast throws if data is not a PrivateMailList. The chat is stored first so it is in
      // place when base.Setup runs.
      this._chat = (PrivateMailList) data;
      base.Setup(data);
    }

    public void ShowUserInfo()
    {
      UI.GetTab<PlayerInfoTab>(WindowId.PlayerInfo).Open(this._chat.SecondUserId);
    }
  }
}
