/*
 * Sends an amount of resources to another user, with an optional IsImmediate flag and an optional
 * MarchDestination at tag 4.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class StartTradeConvoyRequest : ProtoBuf.IExtensible
    {


        [ProtoMember(1, IsRequired = true)]
        public ResourcesAmount Resources { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public UserId Receiver { get; set; }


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
        /// Presence follows the nullable field below. A flag set to false is sent; a flag that was
        /// reset or never set is omitted and reads as false.
        /// </summary>
        public bool ShouldSerializeIsImmediate() => __pbn__IsImmediate != null;
        public void ResetIsImmediate() => __pbn__IsImmediate = null;


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private bool? __pbn__IsImmediate;
        /// <summary>
        /// Destination reads back as null when tag 4 was not sent.
        /// </summary>
        [ProtoMember(4)]
        public MarchDestination Destination { get; set; }
    }
}
