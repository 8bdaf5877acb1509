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
        Registration = 2,
        EventInProcess = 5,
        Finished = 6,
    }
}
