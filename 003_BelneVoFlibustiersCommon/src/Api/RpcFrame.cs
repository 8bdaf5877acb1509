/*
 * One frame of the RPC channel: a call, its response (same CallId) or a server notification.
 * MessageId numbers the frames one side sends on a connection, from 0. Data holds the serialized
 * request, response or notification message.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class RpcFrame
    {
        [ProtoMember(1, IsRequired = true)]
        public RpcMessageType MessageType { get; set; }

        [ProtoMember(2)]
        public int CallId { get; set; }

        [ProtoMember(3)]
        public int MessageId { get; set; }

        [ProtoMember(4)]
        public string MethodName { get; set; }

        [ProtoMember(5)]
        public byte[] Data { get; set; }
    }
}
