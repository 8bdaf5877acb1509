/*
 * Where a building may stand: inside the citadel, outside it, or only on its preset cell.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BuildingSlotKind
    {
        NoSlotForYou = 0,
        InsideCitadel = 1,
        OusideCitadel = 2,
    }
}
