/*
 * Holds players' resource, troop and profile statistics in protobuf-net contracts that can be
 * seeded with one empty entry per known kind. Each list type has a GetEmptyInstance factory that
 * creates those entries up front, so later lookups find them. Resource exchange is counted per
 * item id in the List and also as overall totals. Counts are added either by id one at a time or
 * by merging a whole incremental snapshot. Every contract keeps an extension object so that fields
 * it doesn't know survive a deserialize and serialize round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ResourceExchangeByKindStatisticList : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public List<ResourceExchangeByKindStatistics> List { get; set; }

        /// <summary>
        /// These totals are kept apart from the per-kind entries: Add never touches them, and only
        /// ApplyIncrementalSnapshot adds to them.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public ulong TotalSent { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong TotalReceived { get; set; }

        public ResourceExchangeByKindStatisticList() => List = new List<ResourceExchangeByKindStatistics>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Seeds one zeroed entry per value in ItemIds.Resources, with the ids interned, so that
        /// Add usually finds an existing entry instead of appending one.
        /// </summary>
        public static ResourceExchangeByKindStatisticList GetEmptyInstance()
        {
            var instance = new ResourceExchangeByKindStatisticList
            {
                TotalReceived = 0L,
                TotalSent = 0L,
                List = ItemIds.Resources.Select(x => new ResourceExchangeByKindStatistics
                {
                    ItemId = new InventoryItemId
                    {
                        Id = string.Intern(x.ToString())
                    }
                }).ToList()
            };
            return instance;
        }

        /// <summary>
        /// Finds the entry by an exact, case-sensitive id match with a linear scan, appends a new
        /// zeroed entry on a miss, and then adds count to Sent or Received.
        /// </summary>
        public void Add(string itemId, ulong count, bool sent)
        {
            var resourceExchangeByKindStatistics = List.FirstOrDefault(x => x.ItemId.Id.Equals(itemId));
            if (resourceExchangeByKindStatistics == null)
            {
                resourceExchangeByKindStatistics = new ResourceExchangeByKindStatistics
                {
                    ItemId = new InventoryItemId
                    {
                        Id = itemId
                    }
                };
                List.Add(resourceExchangeByKindStatistics);
            }
            if (sent)
            {
                resourceExchangeByKindStatistics.Sent += count;
                return;
            }
            resourceExchangeByKindStatistics.Received += count;
        }

        /// <summary>
        /// Merges a delta into this list rather than replacing it. If this list holds Sent 5 for an
        /// item and the snapshot holds Sent 3 and Received 2 for it, the result is Sent 8 and
        /// Received 2. A null snapshot changes nothing.
        /// </summary>
        public void ApplyIncrementalSnapshot(ResourceExchangeByKindStatisticList snapshot)
        {
            if (snapshot == null)
            {
                return;
            }

            TotalSent += snapshot.TotalSent;
            TotalReceived += snapshot.TotalReceived;

            foreach (var item in snapshot.List)
            {
                // Both calls run even when a count is zero, so an item id that only the snapshot
                // has still gets an entry here.
                Add(item.ItemId.Id, item.Received, sent: false);
                Add(item.ItemId.Id, item.Sent, sent: true);
            }
        }
    }

    [ProtoContract]
    public class ResourceStatisticsList : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public List<ResourceChangeStatistics> Statistics { get; set; }

        public ResourceStatisticsList() => Statistics = new List<ResourceChangeStatistics>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Creates one entry for every ResourceChangeType value, so the indexer below returns
        /// non-null for any defined value.
        /// </summary>
        public static ResourceStatisticsList GetEmptyInstance()
        {
            var list = Enum.GetValues(typeof(ResourceChangeType)).Cast<ResourceChangeType>().Select(x => new ResourceChangeStatistics
            {
                ChangeType = x
            });
            return new ResourceStatisticsList
            {
                Statistics = list.ToList()
            };
        }

        /// <summary>
        /// Read-only lookup: it returns null when there is no entry of that type and never adds
        /// one.
        /// </summary>
        public ResourceChangeStatistics this[ResourceChangeType index] => Statistics.FirstOrDefault(x => x.ChangeType == index);
    }

    [ProtoContract]
    public class TroopByKindStatisticsList : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public List<TroopByKindStatistics> List { get; set; }

        public TroopByKindStatisticsList() => List = new List<TroopByKindStatistics>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Unlike the resource indexer, a read here appends a new zeroed entry when the kind is
        /// missing, so a plain lookup can make the list grow.
        /// </summary>
        public TroopByKindStatistics this[CombatUnitKind kind]
        {
            get
            {
                var troopsByKind = List.FirstOrDefault(x => x.UnitKind == kind);
                if (troopsByKind == null)
                {
                    troopsByKind = new TroopByKindStatistics { UnitKind = kind };
                    List.Add(troopsByKind);
                }
                return troopsByKind;
            }
        }

        public static TroopByKindStatisticsList GetEmptyInstance()
        {
            // UnknownType is left out of the seeded list. The indexer will still add an entry for
            // it if it is ever asked for.
            var list = Enum.GetValues(typeof(CombatUnitKind)).Cast<CombatUnitKind>().Where(x => x != CombatUnitKind.UnknownType).Select(x => new TroopByKindStatistics { UnitKind = x });
            return new TroopByKindStatisticsList
            {
                List = list.ToList()
            };
        }
    }

    /// <summary>
    /// Has no constructor, so the nested statistics objects stay null until they are set or
    /// deserialized.
    /// </summary>
    [ProtoContract]
    public class UserProfileStatistics : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1, IsRequired = true)]
        public DefenseStatistics TotalDefenseStatistics { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public AttackStatistics TotalAttackStatistics { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public MilitaryStatistics MilitaryStatistics { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public CompressedResourceStatistics CompressedResourceStatistics { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public ulong MaximalRegisteredInfluence { get; set; }
    }
}
