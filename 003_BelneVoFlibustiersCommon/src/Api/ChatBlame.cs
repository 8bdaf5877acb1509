/*
 * A reported user with the reports against them.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatBlame : IExtensible
    {
        [ProtoMember(1)]
        public UserInfoCropped UserInfo { get; set; }

        /// <summary>
        /// Every report against the user in UserInfo; starts as an empty list, not null.
        /// </summary>
        [ProtoMember(2)]
        public List<Blame> Blames { get; set; } = new List<Blame>();

        /// <summary>
        /// Optional, unlike Result in some other responses, so it may be absent and read back as
        /// its default.
        /// </summary>
        [ProtoMember(3)]
        public BoolAck Result { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
