/*
 * Logs in through the shared LoginProviderBase flow, choosing the path by whether a stored login
 * token exists. Without a token it sends FBService's current access token in an authorization
 * request and hands the reply to OnRegisterResponce; with one it sends the regular request from
 * GetLoginRequest.
 */
using I2.Loc;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Facebook;
using BelneVo.Flibustiers.Common.Api;
using System.Collections;
using PrireVo.WebGL;
using UnityEngine;

public class FBLoginProvider : LoginProviderBase
{
    public override IEnumerator Login()
    {
        // Only the token path assigns this, so on the access-token path OnLoginResponse receives
        // null.
        LoginResponse loginResponse = null;
        if (LoginTokenData == null)
        {
            FBWebGLAuthorizationRequest fbRequest = new FBWebGLAuthorizationRequest();
            fbRequest.AccessToken = FBService.Instance.CurrentAccessToken;
            fbRequest.ClientVersion = GetClientVersion();
            fbRequest.Language = IFrameParameters.Languange;
            yield return _rpcClient.LoginWithFBWebGLClient(fbRequest).Wait(response =>
            {
                OnRegisterResponce(response, true);
            });
        }
        else
        {
            yield return _rpcClient.Login(GetLoginRequest()).Wait(response => loginResponse = response);
        }

        yield return OnLoginResponse(loginResponse);
    }
}
