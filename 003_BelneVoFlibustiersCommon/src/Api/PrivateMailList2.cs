/*
 * A page of the private messages between the player and one other user.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class PrivateMailList2 : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public UserId SecondUserId { get; set; }

        [ProtoMember(2)]
        public List<PrivateMailEntry> Messages { get; set; } = new List<PrivateMailEntry>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
