/*
 * Starts an army march from the army, destination and hero flag bundled in ArmyChars, plus an
 * optional IsImmediate flag.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class StartArmyMarchRequest : ProtoBuf.IExtensible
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
        /// IsImmediate goes on the wire only once set. An unset flag is omitted and reads as false,
        /// while an explicit false is still sent.
        /// </summary>
        public bool ShouldSerializeIsImmediate() => __pbn__IsImmediate != null;
        public void ResetIsImmediate() => __pbn__IsImmediate = null;


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private bool? __pbn__IsImmediate;
    }
}
