/*
 * Starts a hero march toward a kingdom location. The attack type is always written, and the
 * IsImmediate flag is optional.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class StartHeroMarchRequest : ProtoBuf.IExtensible
    {
        public StartHeroMarchRequest()
        {
            // New requests default to UsualAttack, so a caller that sets only Destination still
            // sends a defined attack type.
            this.HeroAttackType = HeroAttackType.UsualAttack;
        }


        [ProtoMember(1, IsRequired = true)]
        public HeroAttackType HeroAttackType { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public KingdomLocation Destination { get; set; }


        [ProtoMember(3)]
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
        /// Written only after the setter runs. ResetIsImmediate makes the flag unset again, so it
        /// is omitted and reads as false.
        /// </summary>
        public bool ShouldSerializeIsImmediate() => __pbn__IsImmediate != null;
        public void ResetIsImmediate() => __pbn__IsImmediate = null;


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private bool? __pbn__IsImmediate;
    }
}
