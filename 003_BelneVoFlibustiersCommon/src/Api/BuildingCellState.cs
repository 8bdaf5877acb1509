/*
 * The state of one city cell; most rules count a building only while Normal or Upgrading. The
 * screens read the four states under other names too: those are aliases.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BuildingCellState
    {
        EmptyCell = 0,
        Normal = 1,
        Upgrading = 2,
        Deconstructing = 3,
        // A build timer's cell in this state can't ask the alliance for help yet.
        CircleConstructStart = 4,
        Empty = EmptyCell,
        Free = EmptyCell,
        Inactive = EmptyCell,
        None = EmptyCell,
        NotUsed = EmptyCell,
        Active = Normal,
        BuildingComplete = Normal,
        Built = Normal,
        InUse = Normal,
        Ready = Normal,
        Building = Upgrading,
        BuildingUpgrade = Upgrading,
        Constructing = Upgrading,
        HaveBuildingTimer = Upgrading,
        OnUpgrade = Upgrading,
        Repointed = Upgrading,
        UnderConstruction = Upgrading,
        BeingDeconstructed = Deconstructing,
        BuildingCellStateDeconstructing = Deconstructing,
        Deconstruct = Deconstructing,
        Deconstruction = Deconstructing,
        Repairing = Deconstructing,
        TearingDown = Deconstructing,
    }
}
