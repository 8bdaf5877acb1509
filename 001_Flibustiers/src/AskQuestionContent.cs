/*
 * Support-question popup: its four bound text fields are reset and rebound each time it is shown.
 * SendMail builds a mailto URL to the configured support address, with the escaped subject and a
 * body that starts with the user and kingdom ids.
 */
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;
using static Flibustiers.Client.Assets.System.Core.Game;

public class AskQuestionContent : PopupContent
{
    [Binding.Bindable]
    private string Name { get; set; }

    [Binding.Bindable]
    private string Mail { get; set; }

    [Binding.Bindable]
    private string Subject { get; set; }

    [Binding.Bindable]
    private string Body { get; set; }

    protected override void Show(object data)
    {
        // Fields are cleared before rebinding so the bound inputs start empty instead of showing
        // the previous question.
        this.Clear();
        this.MakeBindReadyAndRebindAll();
        base.Show(data);
    }

    private void Clear()
    {
        string empty = string.Empty;
        this.Mail = empty;
        this.Name = empty;
        this.Body = empty;
        this.Subject = empty;
    }

    private string GetBody()
    {
        string userInfo = $"U:{State.StartUserInfo.UserId}, K:{State.StartUserInfo.NativeKingdomId}";
        // %0A is an encoded line break; Name, Mail and Body are escaped.
        return $"{userInfo}%0A{this.EscapeURL(this.Name)}%0A{this.EscapeURL(this.Mail)}%0A%0A{this.EscapeURL(this.Body)}";
    }

    private string EscapeURL(string url) => WWW.EscapeURL(url).Replace("+", "%20");

    public void SendMail() => Application.OpenURL("mailto:" + SettingsHelper.SupportMail + "?subject=" + this.EscapeURL(this.Subject) + "&body=" + this.GetBody());
}
