/*
 * The phase of a clan-wars tournament stage.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CvCCurrentStageState
    {
        Upcoming = 0,
        Active = 1,
        Finished = 2,
    }
}
