/*
 * A settings tab with actions for the privacy policy, the terms of use, erasing the user's chat
 * messages and contacting support. On WebGL, links open in a new browser tab through a window.open
 * script evaluated in the page. On other platforms they go through Application.OpenURL. On WebGL,
 * support links go to the community page of the social network given in the iframe parameters. On
 * Windows they go to the Facebook community link, and elsewhere a prefilled support email opens.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Core;
using PrireVo.WebGL;
using SocialId = PrireVo.WebGL.SocialId;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;

public class PrivacyTab : ATab
{
    /// <summary>
    /// Script template for WebGL; {0} receives the link and "_blank" opens it in a new tab.
    /// </summary>
    string emptyUrl = "window.open(\"{0}\",\"_blank\")";

    bool IsWebGlPlayer
    {
        get { return Application.platform == RuntimePlatform.WebGLPlayer; }
    }

    public void OpenPrivacyPolicy()
    {
        if (IsWebGlPlayer)
        {
            Application.ExternalEval(string.Format(emptyUrl, SettingsHelper.PrivacyPolicyLink));
        }
        else
        {
            Application.OpenURL(SettingsHelper.PrivacyPolicyLink);
        }
    }

    public void OpenTermsOfUse()
    {
        if (IsWebGlPlayer)
        {
            Application.ExternalEval(string.Format(emptyUrl, SettingsHelper.TermsOfUseLink));
        }
        else
        {
            Application.OpenURL(SettingsHelper.TermsOfUseLink);
        }
    }

    public void ClearAllMessages()
    {
        // Messages are removed only when the user accepts the confirmation popup; the close button
        // stays enabled to back out.
        Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
        {
            Content = ScriptLocalization.Get("PrivacyEraseMessagesWarningPopUpText"),
            AcceptEvent = () => Game.Rpc.RemoveUserMessagesFromAllChats(Void.Instance),
            OkText = ScriptLocalization.Get("PrivacyEraseMessagesButton"),
            Title = ScriptLocalization.warning,
            ButtonColor = ButtonColor.Red,
            DisabelCloseBtn = false
        });
    }

    public void OpenSupport()
    {
        if (IsWebGlPlayer)
        {
            // Social ids other than these four open nothing.
            switch (IFrameParameters.SocialId) 
            {
                case SocialId.Vk:
                    Application.ExternalEval(string.Format(emptyUrl, SettingsHelper.VKCommunityLink));
                    break;
                case SocialId.Fb:
                    Application.ExternalEval(string.Format(emptyUrl, SettingsHelper.FacebookCommunityLink));
                    break;
                case SocialId.Ok:
                    Application.ExternalEval(string.Format(emptyUrl, SettingsHelper.OKCommunityLink));
                    break;
                case SocialId.MRGC:
                    Application.ExternalEval(string.Format(emptyUrl, SettingsHelper.MRGCommunityLink));
                    break;
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                Application.OpenURL(SettingsHelper.FacebookCommunityLink);
            }
            else
            {
                // The body starts with a line "U:<user id>, K:<native kingdom id>, V:<build
                // version>", followed by the default text and a blank line. It is escaped as one
                // string, so the CRLFs and separators survive inside the body field.
                var body = MyEscapeURL(string.Format("U:{0}, K:{1}, V:{2}\r\n{3}\r\n\r\n",
                    Game.State.StartUserInfo.UserId.Id,
                    Game.State.StartUserInfo.NativeKingdomId,
                    SettingsHelper.BuildVersion,
                    ScriptLocalization.MailBodyDefaultText));
                // Subject and body are query fields of the mailto link, joined by & after the ?,
                // each escaped separately.
                Application.OpenURL(
                        "mailto:" + SettingsHelper.SupportMail + "?" +
                        "subject=" + MyEscapeURL(ScriptLocalization.AskQuestion_Subject) + "&" +
                        "body=" + body);
            }
        }
    }
    /// <summary>
    /// EscapeDataString escapes reserved characters such as &amp; and ?, so a subject or
    /// body containing them stays within its own mailto field.
    /// </summary>
    private string MyEscapeURL(string url)
    {
        return System.Uri.EscapeDataString(url);
    }
}
