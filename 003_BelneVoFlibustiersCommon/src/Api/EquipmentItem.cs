/*
 * An owned equipment item: its unique id, the id of its equipment level descriptor, whether it is
 * equipped, and the gems in its slots. GetAllProvidedBoosts pulls the item's own boosts and each
 * inserted gem's boosts from game data and adds them into one total per boost kind.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class EquipmentItem : IExtensible
    {
        public const uint SimpleEquipmentFirstId = 1000;
        private IExtension _extensionData;

        public EquipmentItem()
        {
            // Starts with no gems, so GetAllProvidedBoosts works on an item with no filled slots.
            InsertedGems = new List<GemSlot>();
        }

        /// <summary>
        /// Each descriptor returned by gameDataStorage must be non-null, because its boost list is
        /// read directly. Example: item boosts A=50 plus one gem with A=20 and B=10 give A=70 and
        /// B=10. The result follows the dictionary's enumeration order and is not sorted.
        /// </summary>
        public SimpleBoostsList GetAllProvidedBoosts(IGameDataStorage gameDataStorage)
        {
            var collector = new Dictionary<BoostKind, ulong>();
            
            var equipmentProvider = gameDataStorage.GetEquipmentLevelDescriptor(EquipmentDescriptorWithLevelCroppedId);
            MergeBoosts(ref collector, equipmentProvider.ProvidedBoosts);

            // The same gem set in two slots is looked up and added twice.
            foreach (var gemSlot in InsertedGems)
            {
                var gemLevelDescriptor = gameDataStorage.GetGemLevelDescriptor(gemSlot.GemId.Id);
                MergeBoosts(ref collector, gemLevelDescriptor.Boosts);
            }

            return new SimpleBoostsList
            {
                Boosts = collector.Select(x => {
                    return new SimpleBoostValue
                    {
                        Kind = x.Key,
                        Value = x.Value
                    };
                }).ToList()
            }; 
        }

        /// <summary>
        /// Sums into the shared collector, so repeated kinds, within one list or across lists,
        /// accumulate rather than overwrite.
        /// </summary>
        private void MergeBoosts(ref Dictionary<BoostKind, ulong> collector, List<SimpleBoostValue> boosts)
        {
            foreach (var boost in boosts)
            {
                if (!collector.ContainsKey(boost.Kind))
                {
                    collector[boost.Kind] = 0;
                }
                collector[boost.Kind] += boost.Value;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}", nameof(UID), UID, nameof(EquipmentDescriptorWithLevelCroppedId), EquipmentDescriptorWithLevelCroppedId, nameof(IsEquipped), IsEquipped);
        }

        /// <summary>
        /// Passes the stored descriptor id through ItemId and returns its CroppedId.
        /// </summary>
        public string GetEquipmentItemCroppedIdWithoutLevel()
        {
            return new ItemId(EquipmentDescriptorWithLevelCroppedId).CroppedId;
        }        

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)] public EquipmentItemUid UID {get; set;}
        [ProtoMember(2, IsRequired = true)] public string EquipmentDescriptorWithLevelCroppedId { get; set; }
        [ProtoMember(3, IsRequired = false)] public List<GemSlot> InsertedGems { get; set;}
        [ProtoMember(4, IsRequired = true)] public bool IsEquipped { get; set; }
        
    }
}
