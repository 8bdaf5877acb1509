/*
 * Logs in through the shared LoginProviderBase flow, choosing the path by whether a stored login
 * token exists. Without a token it builds an authorization request from IFrameParameters and hands
 * the reply to OnRegisterResponce; with one it sends the regular request from GetLoginRequest.
 */
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using PrireVo.WebGL;
using System.Collections;
using UnityEngine;
public class BelveLixLoginProvider : LoginProviderBase
{
    public override IEnumerator Login()
    {
        // Only the token path assigns this, so on the authorization path OnLoginResponse receives
        // null.
        LoginResponse loginResponse = null;
        if (LoginTokenData == null)
        {
            MRGWebGLAuthorizationRequest fbRequest = new MRGWebGLAuthorizationRequest();
            fbRequest.UserId = IFrameParameters.UserId;
            fbRequest.AuthKey = IFrameParameters.AuthKey;
            fbRequest.ApiId = IFrameParameters.AppId;
            fbRequest.ClientVersion = GetClientVersion();
            fbRequest.Language = IFrameParameters.Languange;
            yield return _rpcClient.LoginWithMRWebGLClient(fbRequest).Wait(response =>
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
