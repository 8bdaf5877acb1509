/*
 * Drives registration and login against the game server through ConnectionManager's RpcClient2,
 * using one base class and per-platform subclasses. Init stores the connection manager and the
 * outcome callbacks and must come first, since every property reads through _connectionManager.
 * Register obtains a token when none is stored and then runs the virtual Login. Each subclass's
 * Login either signs in with a platform request when no token exists or sends the stored token,
 * then passes the captured reply to OnLoginResponse. Outcomes are reported through the redirect,
 * login-failure, connection-failure and connection-found callbacks, plus error dialogs.
 */
using System.Collections;
using Flibustiers.Client.Assets.Scripts.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using BelneVo.Flibustiers.Client.Assets.MRGC;
using Flibustiers.Client.System.Scripts.RPC;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using PrireVo.WebGL;

public class LoginProviderBase
{
    protected ConnectionManager _connectionManager;
    private LicenseAgreementVersion _license;
    protected System.Action<LoginResponse> _onLoginFailed;
    protected System.Action<string> _onRedirect;
    protected System.Action<ErrorMessageId> _onConnectionFail;
    protected System.Action<bool> _onConnectionFinded;

    /// <summary>
    /// These properties hold no state of their own; the client, token, default token and
    /// update-suggested flag all live on the connection manager.
    /// </summary>
    protected Flibustiers.Client.System.Scripts.RPC.RpcClient2 _rpcClient	{	get {	return _connectionManager.RpcClient;} }
    protected TokenData LoginTokenData	{get {return _connectionManager.LoginTokenData;} set {_connectionManager.LoginTokenData = value;}}
    protected string _loginTokenDefault { get { return _connectionManager.DefaultLoginToken;} }
    protected bool _updateSuggested {get {return _connectionManager._updateSuggested;} set{_connectionManager._updateSuggested=value;}}

    public LicenseAgreementVersion LicenseAgreementVersion	{	get { return _license;}}

 	/// <summary>
 	/// Returns DefaultLoginProvider on every call, whatever the platform.
 	/// </summary>
 	public static LoginProviderBase GetLoginProvider()
	{
		return new DefaultLoginProvider();
	}

    public void Init(ConnectionManager connectionManager, System.Action<LoginResponse> onLoginFailed, System.Action<ErrorMessageId> onConnectionFail, System.Action<bool> onConnectionFinded, System.Action<string> onRedirect)
    {
        _connectionManager = connectionManager;
        _onLoginFailed = onLoginFailed;
        _onConnectionFail = onConnectionFail;
        _onConnectionFinded = onConnectionFinded;
        _onRedirect = onRedirect;
    }

    public virtual IEnumerator Register()
    {
        // A stored non-empty token skips registration and goes straight to Login.
        if (_connectionManager.LoginTokenData == null || string.IsNullOrEmpty(_connectionManager.LoginTokenData.Token))
        {
            RegistrationResponse response = null;
            // A null response after the wait is reported as a timeout.
            yield return _rpcClient.Register(GetRegistartionRequest()).Then(r => response = r).Wait();
            if( response == null)
            {
                _onConnectionFail(ErrorMessageId.OperationTimedOut);
                yield break;
            }

            // showErrorMessage is false because failures are reported below through callbacks
            // instead of an error dialog; a false return means a redirect to another host was
            // already issued.
            if( !OnRegisterResponce(response,false))
            {
                yield break;
            }

            // Only the redirect branch stops the coroutine; the banned and other failure branches
            // report through their callbacks and then still continue to Login below.
            if (!response.RegistrationResult.Result)
            {
                if (!StringUtil.IsNullOrEmpty(response.RedirectHost))
                {
                    _onRedirect( response.RedirectHost);
                    yield break;
                }
                else if (response.RegistrationResult.ErrorMessageId == ErrorMessageId.UserIsBanned)
                {
                    // A ban goes through the login-failure callback, so the registration result
                    // and maintenance end time are wrapped in a LoginResponse.
                    LoginResponse logResponse = new LoginResponse()
                    {
                        LoginResult = response.RegistrationResult,
                        ServerMaintenanceEndTicksUtc = response.ServerMaintenanceEndTicksUtc
                    };
                    _onLoginFailed(logResponse);
                }
                else
                {
                    _onConnectionFail(response.RegistrationResult.ErrorMessageId);
                }
            }
            else
            {
                // Stores the token again; OnRegisterResponce already set it when the result
                // succeeded.
                _connectionManager.LoginTokenData = response.Token;
            }
        }

        yield return Login();
    }

    public virtual IEnumerator Login()
    {
        // The base Login only waits one frame; the platform subclasses override it.
        yield return null;
    }

    protected virtual bool OnRegisterResponce(RegistrationResponse response, bool showErrorMessage = true)
    {
        // Returns false only when registration succeeded but the token's host differs from the
        // current server, after storing the token and requesting a redirect to that host; every
        // other case returns true.
        if (response.RegistrationResult.Result)
        {
            bool same = response.Token.Host == _connectionManager.ServerHostname;
            _connectionManager.LoginTokenData = response.Token;
            if (!same)
            {
                _onRedirect(response.Token.Host);
                return false;
            }
        }
        else if (showErrorMessage)
        {
            Game.UI.Manager.ShowError(response.RegistrationResult.ErrorMessageId);
        }
        return true;
    }

    protected virtual IEnumerator OnLoginResponse(LoginResponse loginResponse)
    {
        if (loginResponse == null)
        {
            Game.UI.Manager.ShowError("error: login response");
            yield break;
        }
        _license = loginResponse.LicenseAgreementVersion;
        if (loginResponse.RedirectHost != null)
        {
            // The token is read, changed and written back through the property so the new host and
            // port reach ConnectionManager whether TokenData is a class or a struct.
            var loginTokenData = this.LoginTokenData;
            loginTokenData.Host = loginResponse.RedirectHost.Host;
            loginTokenData.Port = loginResponse.RedirectHost.Port;
            this.LoginTokenData = loginTokenData;
            // There is no break after the redirect, so the rest of the response is still
            // evaluated.
            _onRedirect(loginResponse.RedirectHost.GetUrl());
        }
        // The update suggestion is reported once: the first time it sets the shared flag and stops
        // via _onLoginFailed; later logins skip this branch.
        if (loginResponse.SuggestUpdateClient && !_updateSuggested)
        {
            _updateSuggested = true;
            _onLoginFailed(loginResponse);
            yield break;
        }
        else if (loginResponse.LoginResult.Result)
        {
			Game.InitServetInfo(loginResponse.ServerVersion);
            _onConnectionFinded(false);
            yield break;
        }
        else if (loginResponse.LoginResult.ErrorMessageId == ErrorMessageId.AccountRemovedAndUnableToRestore ||
                 loginResponse.LoginResult.ErrorMessageId == ErrorMessageId.AccountExpired)
        {
            LoginTokenData = null;
            _onConnectionFail(ErrorMessageId.ServerIsUnreachable);
            yield break;
        }
        _onLoginFailed(loginResponse);
    }

    protected RegistrationRequest GetRegistartionRequest()
    {
        return new RegistrationRequest()
        {
            UserName = _connectionManager.SuggestedUserName,
            ClientVersion = new ClientVersionRequest
            {
                ApiVersion = ApiVersionProvider.ApiVersion,
                Platform = GetClientPlatform(),
                ClientVersion = SettingsHelper.BuildVersion,
            },
        };
    }

    /// <summary>
    /// Requires LoginTokenData to be set; the subclasses call it only on the branch where it is not
    /// null.
    /// </summary>
    protected LoginRequest GetLoginRequest()
    {
        return new LoginRequest
        {
            Token = _connectionManager.LoginTokenData.Token,
            ClientVersion = GetClientVersion(),
        };
    }

    protected ClientVersionRequest GetClientVersion()
    {
        string version = SettingsHelper.BuildVersion;
        return new ClientVersionRequest
        {
            ApiVersion = ApiVersionProvider.ApiVersion,
            Platform = GetClientPlatform(),
            ClientVersion = version,
        };
    }

    /// <summary>
    /// Reports the same platform string for every build.
    /// </summary>
    protected static string GetClientPlatform()
    {
        return "android";
    }
}

public class MRGCLoginProvider : LoginProviderBase

{
    /// <summary>
    /// Without a token, the platform sign-in reply goes through OnRegisterResponce, which stores
    /// its token and may redirect; with a token, the stored one is sent and the reply is captured
    /// for OnLoginResponse.
    /// </summary>
    public override IEnumerator Login()
    {
        LoginResponse loginResponse = null;
        if (LoginTokenData == null)
        {
            yield return _rpcClient.LoginWithMRClient(
                    MRGCTools.GetLoginRequest(GetClientVersion()))
                .Wait(r => OnRegisterResponce(r));
        }
        else
        {
            yield return _rpcClient.Login(GetLoginRequest()).Wait(response => loginResponse = response);
        }
        yield return OnLoginResponse(loginResponse);
    }
}

public class VKLoginProvider : LoginProviderBase
{
    /// <summary>
    /// Same flow as MRGCLoginProvider, but the token-less request is built from IFrameParameters
    /// for the VK WebGL login call.
    /// </summary>
    public override IEnumerator Login()
    {
        LoginResponse loginResponse = null;
        if (LoginTokenData == null)
        {
            yield return _rpcClient.LoginWithVKWebGLClient(
                new VKWebGLAuthorizationRequest
                {
                    UserId = IFrameParameters.UserId,
                    AuthKey = IFrameParameters.AuthKey,
                    ApiId = IFrameParameters.AppId,
                    ClientVersion = GetClientVersion(),
                    Language = IFrameParameters.Languange,
                })
                .Wait(r => OnRegisterResponce(r));
        }
        else
        {
            yield return _rpcClient.Login(GetLoginRequest()).Wait(response => loginResponse = response);
        }

        yield return OnLoginResponse(loginResponse);
    }
}

public class OKLoginProvider : LoginProviderBase
{
    /// <summary>
    /// Same flow as VKLoginProvider, with the request sent through the OK WebGL login call.
    /// </summary>
    public override IEnumerator Login()
    {
        LoginResponse loginResponse = null;
        if (LoginTokenData == null)
        {
            yield return _rpcClient.LoginWithOKWebGLClient(
                new OKWebGLAuthorizationRequest
                {
                    UserId = IFrameParameters.UserId,
                    AuthKey = IFrameParameters.AuthKey,
                    ApiId = IFrameParameters.AppId,
                    ClientVersion = GetClientVersion(),
                    Language = IFrameParameters.Languange,
                })
                .Wait(r => OnRegisterResponce(r));
        }
        else
        {
            yield return _rpcClient.Login(GetLoginRequest()).Wait(response => loginResponse = response);
        }

        yield return OnLoginResponse(loginResponse);
    }
}

public class MailRuWebLoginProvider : LoginProviderBase
{
    /// <summary>
    /// Same flow as VKLoginProvider, with the request sent through the MR WebGL login call.
    /// </summary>
    public override IEnumerator Login()
    {
        LoginResponse loginResponse = null;
        if (LoginTokenData == null)
        {
            yield return _rpcClient.LoginWithMRWebGLClient(
                new MRGWebGLAuthorizationRequest
                {
                    UserId = IFrameParameters.UserId,
                    AuthKey = IFrameParameters.AuthKey,
                    ApiId = IFrameParameters.AppId,
                    ClientVersion = GetClientVersion(),
                    Language = IFrameParameters.Languange,
                })
                .Wait(r => OnRegisterResponce(r));
        }
        else
        {
            yield return _rpcClient.Login(GetLoginRequest()).Wait(response => loginResponse = response);
        }
        yield return OnLoginResponse(loginResponse);
    }
}
