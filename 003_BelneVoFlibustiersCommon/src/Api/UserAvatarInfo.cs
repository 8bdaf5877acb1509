/*
 * Holds a user's avatar number and a flag for whether the social icon should be used. Both fields
 * are required, so both are always written, even as 0 or false.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserAvatarInfo : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public uint Avatar { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public bool UseSocialIcon { get; set; }
    }
}
