// Stands in for the Facebook SDK for Unity (Facebook.Unity): the callback of a call.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<in T>(T result) where T : IResult;
}
