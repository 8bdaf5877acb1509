/*
 * The device a client runs on.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum DeviceKind
    {
        Android = 1,
    }
}
