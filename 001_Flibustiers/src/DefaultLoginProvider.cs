/*
 * Sends the standard login request from GetLoginRequest and passes the reply to OnLoginResponse,
 * but only after waiting for two frame ends and then half a second, whether or not a token is
 * stored.
 */
using I2.Loc;

using PrireVo.WebGL;

using System;
using System.Collections;

using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;

using BelneVo.Flibustiers.Common.Api;

using UnityEngine;
using Void = BelneVo.Flibustiers.Common.Api.Void;

public class DefaultLoginProvider : LoginProviderBase
{
    public override IEnumerator Login()
    {
        LoginResponse loginResponse = null;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);
        yield return _rpcClient.Login(GetLoginRequest()).Wait(response => loginResponse = response);
        yield return OnLoginResponse(loginResponse);
    }
}
