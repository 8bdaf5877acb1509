// Stands in for the Facebook SDK for Unity (Facebook.Unity): the answer to a Graph API call.
using UnityEngine;

namespace Facebook.Unity
{
    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }
}
