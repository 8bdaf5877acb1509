/*
 * Report form for one chat message. Show resets the comment, stores the message and rebinds, so
 * the bound text and localized description (with the author's name coloured) reflect it.
 * SendReport passes the message, the active chat kind and the two-way bound comment to the
 * moderation manager, then closes all popups.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Binding;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
  public class ChatUserReportContent : PopupContent
  {
    private ChatMessageEntry _message;
    private string _comment = string.Empty;

    [Bindable]
    private string Comment
    {
      get => this._comment;
      set => this._comment = value;
    }

    [Bindable]
    private string MessgeText => this._message.Text;

    [Bindable]
    private string TextDescription => string.Format(I2.Loc.ScriptLocalization.ChatUsersReport_Desc, 
      this._message.UserName.GetColoredText(Game.UI.ChatNameOthers));

    protected override void Show(object data)
    {
      // The reset comes before the type check, so even rejected data clears a leftover comment.
      this._comment = string.Empty;
      if (data == null || !(data is ChatMessageEntry))
        return;
      this._message = (ChatMessageEntry) data;
      base.Show(data);
      this.MakeBindReadyAndRebindAll();
    }

    public void SendReport()
    {
      Game.State.ModerationManager.BlameMessageForModerator(this._message, Game.State.ChatManager.ActiveChatKind, this._comment);
      Game.UI.Manager.CloseAllPopups(this);
    }
  }
}
