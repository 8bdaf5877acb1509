/*
 * Holds a snapshot of a hero's energy amount together with the time it was last updated, both as
 * required longs.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HeroEnergyState : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public long EnergyAmount { get; set; }

        /// <summary>
        /// Tagged 4; tags 2 and 3 are not used by this class.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public long LastUpdateTime { get; set; }
    }
}
