/*
 * What a cell of a multi-cell structure holds, as the cell messages carry it in GeneratorKind:
 * the cells around a structure keep 0, the structure's own cell is marked with its kind.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum GenericStructureKind
    {
        None = 0,
        AllianceHall = 1,
    }
}
