/*
 * Whether the player takes part in clan wars.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvcUserInfo : IExtensible
    {
        /// <summary>
        /// Required, so false is written out rather than dropped as a default value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool IsParticipating { get; set; }

        /// <summary>
        /// Optional loot bag that is null after decoding when the sender omitted it.
        /// </summary>
        [ProtoMember(2)]
        public LootBag StageStarterPack { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
