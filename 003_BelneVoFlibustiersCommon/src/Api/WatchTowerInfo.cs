/*
 * Describes map objects for a watchtower listing and the page that carries them. Each
 * WatchTowerObject always sends a type, generator kind and location, and may add a level, monster,
 * resource, city, alliance and user details. Optional numbers keep a nullable backing field so
 * that "never set" and zero stay distinct: the getter returns 0 for both, ShouldSerialize decides
 * whether protobuf-net writes the field, and Reset returns it to unset.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class WatchTowerObject : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Null means unset: the public getter then returns 0 and the matching ShouldSerialize
        /// method keeps the field off the wire.
        /// </summary>
        private int? objectLevel;
        private int? monsterKindId;
        private ulong? monsterHealth;
        private ulong? resourcesAmount;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// IsRequired makes protobuf-net write this value even when it is 0, so every object
        /// carries a type.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int ObjectType { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int GeneratorKind { get; set; }

        /// <summary>
        /// Example: a new object reads ObjectLevel as 0 and writes no field 3; after ObjectLevel =
        /// 0 it still reads 0, but field 3 is now written with value 0.
        /// </summary>
        [ProtoMember(3)]
        public int ObjectLevel
        {
            get { return objectLevel.GetValueOrDefault(); }
            set { objectLevel = value; }
        }

        public bool ShouldSerializeObjectLevel()
        {
            return objectLevel.HasValue;
        }

        public void ResetObjectLevel()
        {
            objectLevel = null;
        }

        [ProtoMember(4, IsRequired = false)]
        public int MonsterKindId
        {
            get { return monsterKindId.GetValueOrDefault(); }
            set { monsterKindId = value; }
        }

        public bool ShouldSerializeMonsterKindId()
        {
            return monsterKindId.HasValue;
        }

        public void ResetMonsterKindId()
        {
            monsterKindId = null;
        }

        [ProtoMember(5, IsRequired = false)]
        public ulong MonsterHealth
        {
            get { return monsterHealth.GetValueOrDefault(); }
            set { monsterHealth = value; }
        }

        public bool ShouldSerializeMonsterHealth()
        {
            return monsterHealth.HasValue;
        }

        public void ResetMonsterHealth()
        {
            monsterHealth = null;
        }

        [ProtoMember(6, IsRequired = false)]
        public ulong ResourcesAmount
        {
            get { return resourcesAmount.GetValueOrDefault(); }
            set { resourcesAmount = value; }
        }

        public bool ShouldSerializeResourcesAmount()
        {
            return resourcesAmount.HasValue;
        }

        public void ResetResourcesAmount()
        {
            resourcesAmount = null;
        }

        [ProtoMember(7, IsRequired = true)]
        public KingdomLocation Location { get; set; }

        /// <summary>
        /// The tags jump from 8 to 10, 12, 14 and 15. The numbers, not the order of declaration,
        /// identify each field on the wire, so changing one breaks exchange with peers that use the
        /// old number. Each of these references is omitted when null.
        /// </summary>
        [ProtoMember(8, IsRequired = false)]
        public CvCCityData CvCCityData { get; set; }

        [ProtoMember(10, IsRequired = false)]
        public AllianceId CityAllianceId { get; set; }

        [ProtoMember(12, IsRequired = false)]
        public AllianceId MarchAllianceId { get; set; }

        [ProtoMember(14, IsRequired = false)]
        public UserInfoCropped UserInfo { get; set; }

        [ProtoMember(15, IsRequired = false)]
        public AllianceInfoCropped ContextAllianceInfo { get; set; }
    }

    [ProtoContract]
    public class WatchTowerObjects : IExtensible
    {
        private IExtension extensionData;
        private uint? pagesCount;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public WatchTowerObjects()
        {
            // Objects starts as an empty list rather than null, so decoded items are appended to
            // it directly. An empty list writes nothing and arrives as an empty list.
            Objects = new List<WatchTowerObject>();
        }

        [ProtoMember(1)]
        public List<WatchTowerObject> Objects { get; set; }

        [ProtoMember(10, IsRequired = false)]
        public uint PagesCount
        {
            get { return pagesCount.GetValueOrDefault(); }
            set { pagesCount = value; }
        }

        public bool ShouldSerializePagesCount()
        {
            return pagesCount.HasValue;
        }

        public void ResetPagesCount()
        {
            pagesCount = null;
        }

        /// <summary>
        /// Always written, even when 0; nothing in this class ties it to Objects.Count.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public uint TotalFound { get; set; }
    }
}
