/*
 * Moderator view of one user's collected chat blames. Show takes a ChatBlame, restarts at the
 * first blame and fills the user widget. Bound properties show the "n/count" position and the
 * current blame's date and text. Next and previous wrap around the list. Warn, pass to support and
 * reject are RPCs that close on success or show the server error. Ban opens ChatBanPopup instead.
 * Hiding the popup by any path tells the server the resolve window closed.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Binding;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
  internal class ChatUserReportDetailContent : PopupContent
  {
    private ChatBlame _report;
    private int _currentMessageIndex;
    private string _comment = string.Empty;
    [UnityEngine.SerializeField]
    private global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.UserInfoWidget _userInfoWidget;

    [Bindable]
    private string CurrentMessgeText => string.Format("{0}/{1}", (this._currentMessageIndex + 1), 
      this.MessagesCount);

    [Bindable]
    private string CurrentMessgeDate => this.CurrentBlame.MessageTime.ToDateTimeString();

    [Bindable]
    private string CurrentBlameText => this.CurrentBlame.MessageText;

    private int MessagesCount => this._report.Blames.Count;

    private Blame CurrentBlame => this._report.Blames[this._currentMessageIndex];

    protected override void Show(object data)
    {
      if (data == null || !(data is ChatBlame))
        return;

      this._currentMessageIndex = 0;
      this._report = (ChatBlame) data;
      this._userInfoWidget.Init(this._report.UserInfo);
      base.Show(data);
    }

    public void ShowNextMessage()
    {
      ++this._currentMessageIndex;
      // Wraps forward: with 3 blames, index 2 steps to 3 and becomes 0.
      if (this._currentMessageIndex >= MessagesCount)
        this._currentMessageIndex -= MessagesCount;
      RebindAll();
    }

    public void ShowPrevMessage()
    {
      --this._currentMessageIndex;
      // Wraps backward: with 3 blames, index 0 steps to -1 and becomes 2.
      if (this._currentMessageIndex < 0)
        this._currentMessageIndex += MessagesCount;
      RebindAll();
    }

    public void WarnUser()
    {
      BanInfo timeSpan = new BanInfo()
      {
        TimeSpan = this._report.Blames[0].MessageTime,
        UserId = this._report.UserInfo.UserId
      };
      Game.Rpc.InstantChatWarn(timeSpan).Then(res =>
      {
        if (res.Result)
          CloseSelf();
        else
          Game.UI.Manager.ShowError(res.ErrorMessageId);
      });
    }

    public void BanUser()
    {
      // A bare entry carrying only the user id, since the ban popup reads only UserId from it.
      Game.UI.OpenPopup(PopupId.ChatBanPopup, new ChatMessageEntry()
      {
        UserId = this._report.UserInfo.UserId
      });
    }

    public void SendReport()
    {
      Game.Rpc.PassModerationToSupport(this._report.UserInfo.UserId).Then(res =>
      {
        if (res.Result)
          this.CloseSelf();
        else
          Game.UI.Manager.ShowError(res.ErrorMessageId);
      });
    }

    public void RejectBlame()
    {
      Game.Rpc.DisaproveChatBan(this._report.UserInfo.UserId).Then(res =>
      {
        if (res.Result)
          this.CloseSelf();
        else
          Game.UI.Manager.ShowError(res.ErrorMessageId);
      });
    }

    protected override void Hide(UIController nextController = null)
    {
      // Sent without waiting for a reply, before the base hide runs.
      Game.Rpc.ClosedBlameResolveWindow(Void.Instance);
      base.Hide(nextController);
    }
  }
}
