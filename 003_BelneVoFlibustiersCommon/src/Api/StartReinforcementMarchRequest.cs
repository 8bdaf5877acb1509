/*
 * Sends an army, with or without its hero, to the target named by ReceiverId. The army, receiver
 * and hero flag are always written; IsImmediate is written only when set.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class StartReinforcementMarchRequest : ProtoBuf.IExtensible
    {


        [ProtoMember(1, IsRequired = true)]
        public ArmyState Army { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public MarchTargetId ReceiverId { get; set; }


        [ProtoMember(3, IsRequired = true)]
        public bool WithHero { get; set; }


        [ProtoMember(4)]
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
        /// An explicit false is still sent, because the check is for null, not for true.
        /// ResetIsImmediate returns the flag to unset, and an unset flag reads as false.
        /// </summary>
        public bool ShouldSerializeIsImmediate() => __pbn__IsImmediate != null;
        public void ResetIsImmediate() => __pbn__IsImmediate = null;


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private bool? __pbn__IsImmediate;
    }
}
