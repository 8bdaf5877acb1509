using System.Linq;

using GooglePlayGames.BasicApi.Multiplayer;

// The following are the relevant interfaces from the Java Google Play Games Client
// Library. They are reproduced here due to the Java Generics present in the original
// version (generic constraints are not yet supported by Javaclipse).


namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R>
        where R : Result
    {
        void onResult(R arg_Result_1);
    }

    public interface Result
    {
        Status getStatus();
    }
}
