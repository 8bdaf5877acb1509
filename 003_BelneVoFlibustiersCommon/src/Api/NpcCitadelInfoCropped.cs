/*
 * Identifies an NPC citadel and gives its kingdom location. Both are required nested messages that
 * stay null until assigned.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class NpcCitadelInfoCropped : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public NpcCitadelId Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public KingdomLocation Location { get; set; }
    }
}
