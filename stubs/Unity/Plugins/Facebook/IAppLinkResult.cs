// Stands in for the Facebook SDK for Unity (Facebook.Unity): the answer to an app-link query.
namespace Facebook.Unity
{
    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }
}
