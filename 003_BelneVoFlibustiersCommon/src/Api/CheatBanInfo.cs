/*
 * Debug command: sets a user's chat role directly.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CheatBanInfo : IExtensible
    {
        /// <summary>
        /// Both members are required; NewRole is written even when it is Vanilla, the zero value,
        /// so a reset to plain standing is sent explicitly.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public BanInfo Info { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ChatRoleKind NewRole { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
