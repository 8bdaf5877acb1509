/*
 * Puts a user on the player's black list, with a comment.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BanUserRequest : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2)]
        public string Comment { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
