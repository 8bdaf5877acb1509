/*
 * The phase of a clan-wars tournament.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CvCCurrentTournamentState
    {
        NoTournament = 0,
        Upcoming = 1,
        Registration = 2,
        Running = 3,
        Ongoing = 4,
        EventInProcess = 5,
        Finished = 6,
    }
}
