/*
 * Shows a chat line announcing that a user was banned. Init stores the name and binds it. While
 * the line is enabled, the text is rebuilt from the current localization whenever the language
 * changes.
 */
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using UnityEngine;

public class ChatLineBan : APropertyBindableBehaviour
{
    #region Private fields

    private string _bannedUserName;

    #endregion

    #region Bind properties

    [Bindable]
    private string BanText
    {
        get
        {
            // The banned name is tinted with the other-players chat color before it is placed into
            // the localized template.
            return string.Format(ScriptLocalization.ChatModerationUserBannedNotif, _bannedUserName.GetColoredText(Flibustiers.Client.Assets.System.Core.Game.UI.ChatNameOthers));
        }
    }

    #endregion

    #region Unity CallBacks
    
    private void OnEnable()
    {
        LocalizationManager.OnLocalizeEvent += RebindAll;
    }

    private void OnDisable()
    {
        LocalizationManager.OnLocalizeEvent -= RebindAll;
    }

    #endregion

    #region Public methods

    public void Init(string userName)
    {
        _bannedUserName = userName;
        MakeBindReadyAndRebindAll();
    }

    #endregion
}
