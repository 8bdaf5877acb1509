/*
 * The biome zones of the map; game data gives them by number.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BiomeZoneEnum
    {
        None = 0,
    }
}
