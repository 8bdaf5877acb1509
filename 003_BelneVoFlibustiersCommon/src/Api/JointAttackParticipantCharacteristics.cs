/*
 * Describes an army joining a joint attack: the attack's MarchId, the army sent, and whether a
 * hero goes along. All three are always written.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class JointAttackParticipantCharacteristics : ProtoBuf.IExtensible
    {


        [ProtoMember(1, IsRequired = true)]
        public MarchId JointAttackId { get; set; }


        /// <summary>
        /// Tags here run 1, 3, 4. Field numbers, not declaration order, identify each value on the
        /// wire, so existing readers depend on them staying as they are.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public ArmyState Army { get; set; }


        [ProtoMember(4, IsRequired = true)]
        public bool WithHero { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
