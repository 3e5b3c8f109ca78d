// Stand-in for the Android Play services types that the game's part of the Play Games plugin names
// (src/Com) but doesn't hold: empty declarations.
namespace Com.Google.Android.Gms.Common.Api
{
    public class PendingResult<R> where R : Result { }
    public class GoogleApiClient { }
    public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject : Com.Google.Android.Gms.Common.Api.Result
    {
        public Com.Google.Android.Gms.Common.Api.Status getStatus() => null;
    }
}
