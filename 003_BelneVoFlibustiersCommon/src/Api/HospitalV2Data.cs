/*
 * Carries a single double, TroopSurvivalRate, which is always written even at 0. It also keeps any
 * fields this class does not declare in its extension store.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HospitalV2Data : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public double TroopSurvivalRate { get; set; }

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
