/*
 * Starts an espionage march from the same ArmyChars bundle used by StartArmyMarchRequest, with an
 * optional IsImmediate flag.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class StartEspionageMarchRequest : ProtoBuf.IExtensible
    {

        [ProtoMember(1, IsRequired = true)]
        public MarchArmyCharacteristics ArmyChars { get; set; }


        [ProtoMember(2)]
        public bool IsImmediate
        {
            get
            {
                return __pbn__IsImmediate.GetValueOrDefault();
            }

            set
            {
                __pbn__IsImmediate = value;
            }
        }
        /// <summary>
        /// Reports whether IsImmediate was ever set. protobuf-net therefore writes tag 2 even for
        /// false and skips it when the flag is unset.
        /// </summary>
        public bool ShouldSerializeIsImmediate() => __pbn__IsImmediate != null;
        public void ResetIsImmediate() => __pbn__IsImmediate = null;


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private bool? __pbn__IsImmediate;
    }
}
