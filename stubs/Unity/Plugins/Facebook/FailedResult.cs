// Stands in for the Facebook SDK for Unity (Facebook.Unity): the answer to every call, an error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// One shared error answer: fixed Error text, not cancelled, null raw result, token, URL and
    /// texture.
    /// </summary>
    internal sealed class FailedResult : ILoginResult, IGraphResult, IAppLinkResult
    {
        internal static readonly FailedResult Instance = new FailedResult();

        public string Error
        {
            get { return "Facebook is not available"; }
        }

        public bool Cancelled
        {
            get { return false; }
        }

        public string RawResult
        {
            get { return null; }
        }

        public IDictionary<string, object> ResultDictionary
        {
            get { return new Dictionary<string, object>(); }
        }

        public AccessToken AccessToken
        {
            get { return null; }
        }

        public string Url
        {
            get { return null; }
        }

        public Texture2D Texture
        {
            get { return null; }
        }
    }
}
