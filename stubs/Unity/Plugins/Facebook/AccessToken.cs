// Stands in for the Facebook SDK for Unity (Facebook.Unity): the signed-in user's token (there is none here).
namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken
        {
            get { return null; }
        }

        public string TokenString { get; private set; }
    }
}
