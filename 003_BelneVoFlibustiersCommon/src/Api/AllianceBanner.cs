/*
 * Describes an alliance banner as three required integers: shield skin, logo skin and colour code.
 * All three are written even when they are zero.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceBanner : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int AllianceShieldSkin { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int AllianceLogoSkin { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int AllianceColorCode { get; set; }
    }
}
