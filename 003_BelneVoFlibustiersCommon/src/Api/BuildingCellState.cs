/*
 * The state of one city cell; most rules count a building only while Normal or Upgrading.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BuildingCellState
    {
        EmptyCell = 0,
        Active = 1,
        BeingDeconstructed = 2,
        Building = 3,
        BuildingCellStateDeconstructing = 4,
        BuildingComplete = 5,
        BuildingUpgrade = 6,
        Built = 7,
        CircleConstructStart = 8,
        Constructing = 9,
        Deconstruct = 10,
        Deconstructing = 11,
        Deconstruction = 12,
        Empty = 13,
        Free = 14,
        HaveBuildingTimer = 15,
        InUse = Normal,
        Inactive = 17,
        None = 18,
        Normal = Active,
        NotUsed = 20,
        OnUpgrade = 21,
        Ready = 22,
        Repairing = 23,
        Repointed = 24,
        TearingDown = 25,
        UnderConstruction = 26,
        Upgrading = UnderConstruction,
    }
}
