/*
 * Records a loot bag gained from a gacha chest, together with its rarity and the day number on
 * which it was acquired.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GachaChestAvailableLootState : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int AcquiredRarity { get; set; }

        /// <summary>
        /// A required reference-typed member; the class gives it no default, so it stays null until
        /// it is assigned or deserialized.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public LootBag AcquiredLoot { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int AcquiredAtDay { get; set; }
    }
}
