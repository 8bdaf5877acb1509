/*
 * A change of one healing queue.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HealingQueueDelta : IExtensible
    {
        [ProtoMember(1)]
        public TimerId TimerId { get; set; }

        [ProtoMember(2)]
        public ArmyDelta Delta { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
