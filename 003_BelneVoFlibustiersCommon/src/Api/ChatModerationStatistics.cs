/*
 * What waits for a moderator.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatModerationStatistics : IExtensible
    {
        /// <summary>
        /// Both members are optional here, Result included.
        /// </summary>
        [ProtoMember(1)]
        public BoolAck Result { get; set; }

        /// <summary>
        /// A count of 0 is not written, so it reads back as 0 whether or not the sender set it.
        /// </summary>
        [ProtoMember(2)]
        public int UsersToResolveCount { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
