/*
 * Ranks log severity from Debug at 1 up to Error at 5, with Trace numbered above Debug.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api.Log
{
    [ProtoContract]
    public enum LogSeverity
    {
        Debug = 1,
        Trace = 2,
        Info = 3,
        Warn = 4,
        Error = 5,
    };
}
