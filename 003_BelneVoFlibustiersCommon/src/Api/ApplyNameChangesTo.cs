/*
 * What a generated name is for.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum ApplyNameChangesTo
    {
        Name = 0,
        CityName = 1,
        Hero = 2,
        LastName = 3,
    }
}
