// Stands in for the Google Play services Java bindings of the Google Play Games plugin (Com.Google.Android.Gms.Common.Api): named by the game's own interfaces only.
namespace Com.Google.Android.Gms.Common.Api
{
    public class PendingResult<R>
    {
    }
}
