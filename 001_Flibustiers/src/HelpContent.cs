/*
 * Help popup with community links and support mail. MailTo and MailToWithFailReason both open a
 * mailto link to the support address. Each link has a localized subject and a body prefilled with
 * diagnostic fields, followed by the default localized text.
 */
using System;
using BelneVo.Flibustiers.Common.Api;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class HelpContent : PopupContent
{
    [Bindable]
    private bool VKIsEnabled
    {
        // The second community link is offered only in WebGL builds.
        get { return Application.platform == RuntimePlatform.WebGLPlayer; }
    }

    public void OpenFacebookCommunity()
    {
        Application.OpenURL(SettingsHelper.FacebookCommunityLink);
    }

    public void OpenVKCommunity()
    {
        Application.OpenURL(SettingsHelper.VKCommunityLink);
    }

    public void MailTo()
    {
        const string bodyPlaceholder = "Game ID:{0}, Kingdom:{1}, Version:{2}\r\n{3}\r\n\r\n";
        // The body carries the user id, native kingdom id and build version, and is escaped as one
        // query value.
        var body = MyEscapeURL(string.Format(bodyPlaceholder, Game.State.StartUserInfo.UserId.Id, Game.State.StartUserInfo.NativeKingdomId, SettingsHelper.BuildVersion, ScriptLocalization.MailBodyDefaultText));
        Application.OpenURL("mailto:" + SettingsHelper.SupportMail + "?subject=" + MyEscapeURL(ScriptLocalization.AskQuestion_Subject) + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        // EscapeDataString also escapes characters such as '&' and '?', so text containing them
        // stays inside its mailto query value.
        return Uri.EscapeDataString(url);
    }

    public void MailToWithFailReason(int errorCode)
    {
        // Fallback used when no user id has been stored in PlayerPrefs.
        string userId = "NRY";
        if (PlayerPrefs.HasKey(SettingsHelper.UserIdParamKey))
        {
            userId = PlayerPrefs.GetString(SettingsHelper.UserIdParamKey);
        }

        // Compact body: stored user id, build version and the given error code, then device model
        // and operating system separated by a semicolon.
        const string bodyPlaceholder = "U:{0}, V:{1}, E:{2}," +
                         "\r\nD:{3};{4}"
                         +"\r\n{5}\r\n\r\n";

        var body = string.Format(bodyPlaceholder,
                                 userId,
                                 SettingsHelper.BuildVersion, errorCode,
                                 SystemInfo.deviceModel, SystemInfo.operatingSystem, 
                                 ScriptLocalization.MailBodyDefaultText);

        Application.OpenURL("mailto:" + SettingsHelper.SupportMail + "?subject=" + MyEscapeURL(ScriptLocalization.AskQuestion_Subject) + "&body=" + MyEscapeURL(body));
    }

    void OnEnable()
    {
    }
}
