/*
 * Screen that explains a login result. Open maps a LoginResponse, or a bare error id wrapped into
 * one, to a ResponseContentType, which the view binds as an enum. It then rebinds and activates
 * the screen. The reason text, user id and expected end of maintenance are computed from the
 * stored response. The market action opens the store page for the bundle id, and the help action
 * passes the numeric error id to the help content.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class LoginResponseContent : APropertyBindableBehaviour
{
    [SerializeField] private HelpContent _helpContent;

    private LoginResponse _response;
    private ResponseContentType _responseContent;
    private long _approximateServerStandUpTime;

    [Bindable]
    private string ReasonText
    {
        get
        {
            var reason = string.Empty;
            // The update notice is localized under the enum value's own name, and every other case
            // localizes the server's error id.
            reason = _responseContent == ResponseContentType.NewClientVersionAvailable
                         ? I2.Loc.ScriptLocalization.Get(_responseContent.ToString())
                         : _response.LoginResult.ErrorMessageId.ToLocalizedString();
            return reason;
        }
    }

    [Bindable]
    private string UserID => string.Format(I2.Loc.ScriptLocalization.YourID,
        _response.MyUserId != null ? _response.MyUserId.Id.ToString() : string.Empty);

    [Bindable]
    private bool ShowServerMaintenanceTime => _approximateServerStandUpTime > 0;

    [Bindable]
    private string ServerStandUpTime
    {
        get
        {
            // If the time cannot be formatted, it is set to zero and ShowServerMaintenanceTime is
            // raised so the maintenance block hides.
            var result = _approximateServerStandUpTime.ToLocalUtcTimeString();
            if (string.IsNullOrEmpty(result))
            {
                _approximateServerStandUpTime = 0;
                RaisePropertyChanged(nameof(ShowServerMaintenanceTime));
            }

            return result;
        }
    }

    [Bindable(typeof(ResponseContentType))]
    private System.Enum ResponseContent => _responseContent;

    public void Open(ErrorMessageId messageId)
    {
        Open(new LoginResponse
        {
            LoginResult = new BoolAck
            {
                ErrorMessageId = messageId
            }
        });
    }

    public void Open(LoginResponse response)
    {
        _response = response;
        _approximateServerStandUpTime = _response.ServerMaintenanceEndTicksUtc;

        // An update suggestion takes precedence over the error id.
        if (_response.SuggestUpdateClient)
        {
            _responseContent = ResponseContentType.NewClientVersionAvailable;
            Show();

            return;
        }
        
        switch (_response.LoginResult.ErrorMessageId)
        {
            case ErrorMessageId.ServerMaintenance:
                _responseContent = ResponseContentType.ServerMaintenance;
                break;
            case ErrorMessageId.UserIsBanned:
                _responseContent = ResponseContentType.UserIsBanned;
                break;
            case ErrorMessageId.UserIsOffline:
                _responseContent = ResponseContentType.UserIsOffline;
                break;
            case ErrorMessageId.UnsupportedClientVersion:
            case ErrorMessageId.UnsupportedApiVersion:
                _responseContent = ResponseContentType.UnsupportedVersion;
                break;
            case ErrorMessageId.ServerIsUnreachable:
                _responseContent = ResponseContentType.NoInternetConnection;
                break;
            // An unknown user while no network is reachable is shown as a connection problem
            // instead of a generic error.
            case ErrorMessageId.UnknownUser:
                _responseContent = Application.internetReachability == NetworkReachability.NotReachable
                                       ? ResponseContentType.NoInternetConnection
                                       : ResponseContentType.CommonError;
                break;
            default:
                _responseContent = ResponseContentType.CommonError;
                break;
        }

        Show();
    }

    private void Show()
    {
        // The screen is rebound before it is activated, so it first appears with the new values.
        RebindAll();
        gameObject.SetActive(true);
    }

    public void GoToMarket()
    {
        Application.OpenURL(string.Format("market://details?id={0}", SettingsHelper.BundleId));
    }

    public void AskQuestion()
    {
        // Without a stored response, 0 is passed.
        var reason = _response != null ? (int) _response.LoginResult.ErrorMessageId : 0;

        _helpContent.MailToWithFailReason(reason);
    }

    enum ResponseContentType
    {
        None,
        InvalidLoginToken,
        UserIsOffline,
        ServerMaintenance,
        UnsupportedVersion,
        NewClientVersionAvailable,
        CommonError,
        RunGameInGameCenter,
        NoInternetConnection,
        UserIsBanned
    }
}
