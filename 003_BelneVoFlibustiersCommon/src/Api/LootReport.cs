/*
 * Pairs a uint Date with a LootBag as one report record; both fields are always written.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LootReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public uint Date { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LootBag Bag { get; set; }
    }
}
