/*
 * What happened to a building.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BuildAction
    {
        AddedToEnity = 0,
        LoadedInEnity = 1,
        RemovedFromEnity = 2,
        UpdateLevel = 3,
    }
}
