/*
 * Game data of a booster item, by its id: the boost it gives and for how long.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BoosterDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public SimpleBoostValue Value { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong Seconds { get; set; }

        [ProtoMember(4)]
        public string TimeStr { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
