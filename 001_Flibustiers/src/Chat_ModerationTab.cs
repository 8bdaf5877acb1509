/*
 * Moderation hub tab. Each activation asks the server for chat moderation statistics. On success,
 * it formats the count of users awaiting a decision into the localized rating text and pushes it
 * to the bound label. GetUserForBan asks for the next user to judge in alliance chat for the
 * moderator's culture. It then opens the report detail popup with the response, or shows the
 * server's error.
 */
using Binding;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using DataFormatEx = Flibustiers.Client.System.Core.Extensions.DataFormatEx;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;

public class Chat_ModerationTab : AnItemsTab
{
    #region Serialize fields

    [SerializeField]
    private Chat_ModerationItem _itemPrefab;

    #endregion

    #region Private fields

    /// <summary>
    /// Formatted statistics text. It stays empty until the first successful statistics reply.
    /// </summary>
    private string _blamesCount = string.Empty;

    #endregion

    #region Bind properties

    [Bindable]
    private bool HaveReports
    {
        get { return true; }
    }

    [Bindable]
    private string BlamesCount
    {
        get { return _blamesCount; }
    }

    #endregion

    #region Protected methods

    protected override void ActivateCore(object data)
    {
        // Statistics are requested on every activation, so reopening the tab queries the server
        // again.
        UpdateModerationStats();

    }

    #endregion

    #region private methods
    
    private void UpdateModerationStats()
    {
        Flibustiers.Client.Assets.System.Core.Game.Rpc.GetChatModerationStatistics(Void.Instance).Then(res =>
                                                                        {
                                                                            // Only a successful reply updates the label. A
                                                                            // failed reply is dropped without an error, unlike
                                                                            // in GetUserForBan, and the previous text stays.
                                                                            if (res.Result.Result)
                                                                            {
                                                                                _blamesCount = string.Format(ScriptLocalization.ChatModerationHubCriminalRating, 
                                                                                        res.UsersToResolveCount, 
                                                                                        res.UsersToResolveCount);
                                                                                RaisePropertyChanged("BlamesCount");
                                                                            }
                                                                        });
    }

    #endregion
    #region Public methods

    public void GetUserForBan()
    {
        // The request targets alliance chat and the moderator's own culture, as taken from
        // ModerationManager.
        var req = new ModeratorChat
                  {
                      Chat = ChatKind.Alliance,
                      Culture = Flibustiers.Client.Assets.System.Core.Game.State.ModerationManager.MyCulture
                  };
        Flibustiers.Client.Assets.System.Core.Game.Rpc.GetUserForBan(req).Then(resp =>
                                              {
                                                  if (resp.Result.Result)
                                                  {
                                                      // The whole response object becomes the popup's
                                                      // data.
                                                      Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.ChatUserReportDetailPopup, resp);
                                                  }
                                                  else
                                                      Flibustiers.Client.Assets.System.Core.Game.UI.Manager.ShowError(resp.Result.ErrorMessageId);
                                              });
    }

    #endregion

}
