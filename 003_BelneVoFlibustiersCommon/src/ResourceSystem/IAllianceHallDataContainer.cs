/*
 * Declares only getters, so shared code can read a hall's ruling alliance, tax, id and state
 * without changing them; the state is a plain int.
 */
using BelneVo.Flibustiers.Common.Api;

//This interface represents Common readonly part of the alliance hall data container
//For server it could be AllianceHall object.
//For client it could be AllianceHallDto retrieved from server.

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public interface IAllianceHallDataContainer
    {
        AllianceId RullingAlliance { get; }
        int CurrentTax { get; }
        AllianceHallId HallId { get; }
        int AllianceHallState { get; }
    }
}
