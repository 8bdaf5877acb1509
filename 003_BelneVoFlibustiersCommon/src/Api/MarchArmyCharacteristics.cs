/*
 * Describes the army side of a march request: the troops sent, the destination, and whether a hero
 * goes along. All three fields are always written, so WithHero = false is sent explicitly.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class MarchArmyCharacteristics : ProtoBuf.IExtensible
    {


        [ProtoMember(1, IsRequired = true)]
        public ArmyState Army { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public KingdomLocation Destination { get; set; }


        [ProtoMember(3, IsRequired = true)]
        public bool WithHero { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
