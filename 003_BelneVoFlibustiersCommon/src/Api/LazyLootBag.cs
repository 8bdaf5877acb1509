/*
 * Wraps a LootBag with a required WasInitialized flag, so a message can say the loot has not been
 * filled in yet instead of relying on a null LootBag alone. Instances come from the two factories,
 * and Initialize later fills in one that started uninitialized.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LazyLootBag : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public LootBag LootBag { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public bool WasInitialized { get; set; }

        /// <summary>
        /// Marks the bag initialized whatever lootBag is, including null.
        /// </summary>
        public void Initialize(LootBag lootBag)
        {
            WasInitialized = true;
            LootBag = lootBag;
        }

        public static LazyLootBag CreateFromLootBag(LootBag loot)
        {
            return new LazyLootBag
            {
                LootBag = loot,
                WasInitialized = true
            };
        }

        public static LazyLootBag CreateUninitialized()
        {
            return new LazyLootBag
            {
                WasInitialized = false,
                LootBag = null
            };
        }
    }
}
