/*
 * Starts a browser-based Facebook login. The constructor subscribes to the social manager's token
 * notifications for the given lifetime. Login asks the server for redirect parameters, builds a
 * Graph OAuth authorize URL from them and opens it in the system browser.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using static Flibustiers.Client.Assets.System.Core.Game;
using Facebook.Unity;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine;

public class FBPCAuth
{
    private Action _onSuccess;
    private SocialActionKind _kind;

    public FBPCAuth(Lifetime lifetime)
    {
        State.SocialManager.ListenFBTokenAvailable(lifetime, OnFBTokenAvailable);
    }

    public void Login(Action onSuccess, SocialActionKind kind)
    {
        // Login keeps the callback and kind in fields, but the redirect request is built with
        // SocialActionKind.Link.
        _onSuccess = onSuccess;
        _kind = kind;

        var request = new GetFBRedirectParamsRequest()
                      {
                          SocialActionKind = (int)SocialActionKind.Link,
                      };
        Rpc.GetFBRedirectParams(request)
           .Then(resp =>
                 {
                     // The server returns the redirect URI with a "{0}" placeholder, which is
                     // replaced here by the current server hostname before it becomes
                     // redirect_uri.
                     var host = resp.UriWithoutHost.Replace("{0}", ConnectionManager.ServerHostname);
                     var fbUri = string.Format("https://graph.facebook.com/oauth/authorize?client_id={0}&redirect_uri={1}&state={2}",
                                               FB.AppId,
                                               host,
                                               resp.Params);
                     Application.OpenURL(fbUri);
                 });
    }


    public void OnFBTokenAvailable(FBAccessTokenAvailable token)
    {
    }
}
