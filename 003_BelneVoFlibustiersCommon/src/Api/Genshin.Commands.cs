/*
 * Declares protobuf-net message contracts. Each class is a plain data holder: private backing
 * fields sit behind properties whose ProtoMember numbers, not names, decide the wire layout. Every
 * class implements IExtensible, so fields a reader does not map are kept and written back out on
 * re-serialization. Some messages are built from others: the authorization requests embed a
 * ClientVersionRequest, GDBundle gathers many descriptor lists, and RivalsInfoAndTasksResponse
 * pairs an opponents record with a task list. None of the classes holds behaviour or validation,
 * so no call order is required beyond setting values before serializing.
 */
namespace BelneVo.Flibustiers.Common.Api{using System;
using System.Collections.Generic;

    /// <summary>
    /// Carries two integer version numbers side by side. Nothing in this class compares them, so
    /// any decision based on whether they differ is made by the code that reads both values.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="LicenseAgreementVersion")]
    public class LicenseAgreementVersion : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds data read from the wire under field numbers this contract does not map, so
        /// protobuf-net can write it back unchanged when the object is serialized again. It stays
        /// null until the library asks for it with createIfMissing set, and the same pattern
        /// repeats in every class below.
        /// </summary>
        private ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Implemented explicitly, so the method can only be reached through an IExtensible
        /// reference, which is how protobuf-net calls it; ordinary callers see no extra public
        /// member. The ref parameter lets the helper create and store the extension object in the
        /// field on first use.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        /// <summary>
        /// protobuf-net runs this parameterless constructor before filling members during
        /// deserialization, so any field missing from the input keeps its constructor value, here 0
        /// for both integers.
        /// </summary>
        public LicenseAgreementVersion() {}

        private int _Current;
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it holds 0, so a reader always
        /// sees tag 1. TwosComplement writes the int as a plain varint: 5 takes one byte, while a
        /// negative value such as -1 takes ten bytes.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Current", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int Current
        {
            get { return _Current; }
            set { _Current = value; }
        }
        private int _LastApprovedByUser;
        /// <summary>
        /// Tags 1 and 2 identify these values on the wire. Renaming the property leaves the
        /// encoding unchanged, but renumbering changes what any peer decoding this message expects.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"LastApprovedByUser", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int LastApprovedByUser
        {
            get { return _LastApprovedByUser; }
            set { _LastApprovedByUser = value; }
        }
    }
    
    
    /// <summary>
    /// Sends one version number. Because the field is required, a default-constructed request still
    /// carries an explicit 0 rather than an empty message.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="ApproveLicenseAgreementRequest")]
    public class ApproveLicenseAgreementRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public ApproveLicenseAgreementRequest() {}

        private int _Version;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Version", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
    }
    
    
    /// <summary>
    /// Three required strings, each written as a length-delimited UTF-8 field with no DataFormat
    /// needed. The class is used on its own and is also nested as the ClientVersion member of every
    /// authorization request below, so changing its fields changes all of those messages too.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="ClientVersionRequest")]
    public class ClientVersionRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public ClientVersionRequest() {}

        private string _ApiVersion;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ApiVersion")]
        public string ApiVersion
        {
            get { return _ApiVersion; }
            set { _ApiVersion = value; }
        }
        private string _ClientVersion;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ClientVersion")]
        public string ClientVersion
        {
            get { return _ClientVersion; }
            set { _ClientVersion = value; }
        }
        /// <summary>
        /// Platform is a free-form string with no enum or check behind it, so the sender and the
        /// reader must agree on the spelling of each value themselves.
        /// </summary>
        private string _Platform;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Platform")]
        public string Platform
        {
            get { return _Platform; }
            set { _Platform = value; }
        }
    }
    
    
    /// <summary>
    /// A single required integer, written as a plain varint under tag 1. A tier of 0 is still sent
    /// explicitly.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="TierRequest")]
    public class TierRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public TierRequest() {}

        private int _Tier;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Tier", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int Tier
        {
            get { return _Tier; }
            set { _Tier = value; }
        }
    }
    
    
    /// <summary>
    /// Names an alliance member and the rank to give them. Both fields are required, so both are
    /// always written.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="ChangeMemberRankRequest")]
    public class ChangeMemberRankRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        /// <summary>
        /// The constructor sets NewRank to Chief instead of the enum's zero value. A request built
        /// without assigning NewRank therefore asks for Chief, and so does one decoded from input
        /// that lacks tag 1. Set the rank explicitly whenever Chief is not intended.
        /// </summary>
        public ChangeMemberRankRequest() {
            _NewRank = AllianceMemberRank.Chief;
        }

        private AllianceMemberRank _NewRank;
        /// <summary>
        /// An enum written with TwosComplement goes on the wire as its underlying integer, so
        /// reordering or renumbering AllianceMemberRank values changes what existing messages
        /// decode to.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"NewRank", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public AllianceMemberRank NewRank
        {
            get { return _NewRank; }
            set { _NewRank = value; }
        }
        /// <summary>
        /// This member is typed as UserId, unlike the string UserId members of the authorization
        /// requests further down, so values cannot be copied between the two without conversion.
        /// </summary>
        private UserId _UserId;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"UserId")]
        public UserId UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
    }
    
    
    /// <summary>
    /// Pairs a success flag with a tick value. Both are required and always written, and nothing in
    /// the contract ties them together, so the tick field is present even when Success is false.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="MigrateToKingdomResult")]
    public class MigrateToKingdomResult : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public MigrateToKingdomResult() {}

        private bool _Success;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Success")]
        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }
        /// <summary>
        /// Stored as a signed 64-bit count written as a varint. A positive tick count of typical
        /// magnitude takes up to nine bytes, and 0 is still sent because the field is required.
        /// </summary>
        private long _UpdatedLastMigrationUTCTicks;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"UpdatedLastMigrationUTCTicks", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long UpdatedLastMigrationUTCTicks
        {
            get { return _UpdatedLastMigrationUTCTicks; }
            set { _UpdatedLastMigrationUTCTicks = value; }
        }
    }
    
    
    /// <summary>
    /// Aggregates game design data as repeated fields, one per descriptor kind. Each list is
    /// written element by element under its own tag, so a bundle can carry any mix of filled and
    /// empty lists.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="GDBundle")]
    public class GDBundle : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        /// <summary>
        /// Every list is created here, so a fresh bundle has empty lists, serializes to no payload
        /// at all, and can be iterated without null checks. On deserialization protobuf-net appends
        /// decoded items to these lists. A caller can still assign null through a setter, after
        /// which that list serializes as absent.
        /// </summary>
        public GDBundle()
        {
            this.BuildingRequirements = new List<BuildingDescriptor>();
            this.ResearchRequirements = new List<ResearchDescriptor>();
            this.CombatUnitRequirements = new List<CombatUnitDescriptor>();
            this.HeroDescriptor = new List<HeroLevelDescriptor>();
            this.MonsterDescriptors = new List<MonsterDescriptor>();
            this.QuestsDescriptors = new List<QuestDescriptor>();
            this.GemsDescriptors = new List<GemDescriptor>();
            this.HeroTalentsDescriptors = new List<HeroTalentDescriptor>();
            this.MaterialDescriptors = new List<MaterialDescriptor>();
            this.CraftRecipeDescriptors = new List<CraftRecipeDescriptor>();
            this.EquipmentDescriptors = new List<EquipmentDescriptor>();
            this.EquipmentSetsDescriptors = new List<SetDescriptor>();
            this.VipLevelsDescriptors = new List<VipLevelDescriptor>();
            this.UnitKindModificatorDescriptors = new List<UnitKindModificatorsDescriptor>();
            this.ShopItemsDescriptors = new List<ShopItemDescriptor>();
            this.BoostItemsDescriptors = new List<BoosterDescriptor>();
            this.LootContainers = new List<LootContainerDescriptor>();
            this.HeroReliableBoosts = new List<BoostKind>();
            this.AllianceRoles = new List<AllianceRolePermissions>();
            this.Consts = new List<GeneralConstDescriptor>();
            this.HelpEntries = new List<HelpEntry>();
            this.AHBonuses = new List<AllianceHallKindDescriptor>();
            this.PushCategories = new List<PushNotificationCategoryData>();
            this.RuinChars = new List<RuinsChars>();
            this.SatelliteEventDescriptors = new List<SatelliteEventDescriptor>();
            this.FixedPrices = new List<TierPriceData>();
            this.ChestSpinChars = new List<ChestSpinChars>();
            this.SatelliteDescriptors = new List<SatelliteDescriptor>();
            this.BuildingPriorities = new List<BuildingType>();
            this.CvCFinalRewards = new List<CvCFinalReward>();
            this.ReferralRewards = new List<ReferralReward>();
        }

        /// <summary>
        /// These lists have no IsPacked, so each element is written as a separate length-delimited
        /// entry under tag 1. Element order is kept through a round trip, and an empty list writes
        /// nothing.
        /// </summary>
        private List<BuildingDescriptor> _BuildingRequirements;
        [ProtoBuf.ProtoMember(1, Name=@"BuildingRequirements")]
        public List<BuildingDescriptor> BuildingRequirements
        {
            get { return _BuildingRequirements; }
            set { _BuildingRequirements = value; }
        }
        private List<ResearchDescriptor> _ResearchRequirements;
        [ProtoBuf.ProtoMember(2, Name=@"ResearchRequirements")]
        public List<ResearchDescriptor> ResearchRequirements
        {
            get { return _ResearchRequirements; }
            set { _ResearchRequirements = value; }
        }
        private List<CombatUnitDescriptor> _CombatUnitRequirements;
        [ProtoBuf.ProtoMember(3, Name=@"CombatUnitRequirements")]
        public List<CombatUnitDescriptor> CombatUnitRequirements
        {
            get { return _CombatUnitRequirements; }
            set { _CombatUnitRequirements = value; }
        }
        private List<HeroLevelDescriptor> _HeroDescriptor;
        [ProtoBuf.ProtoMember(4, Name=@"HeroDescriptor")]
        public List<HeroLevelDescriptor> HeroDescriptor
        {
            get { return _HeroDescriptor; }
            set { _HeroDescriptor = value; }
        }
        private List<MonsterDescriptor> _MonsterDescriptors;
        [ProtoBuf.ProtoMember(5, Name=@"MonsterDescriptors")]
        public List<MonsterDescriptor> MonsterDescriptors
        {
            get { return _MonsterDescriptors; }
            set { _MonsterDescriptors = value; }
        }
        private List<QuestDescriptor> _QuestsDescriptors;
        [ProtoBuf.ProtoMember(6, Name=@"QuestsDescriptors")]
        public List<QuestDescriptor> QuestsDescriptors
        {
            get { return _QuestsDescriptors; }
            set { _QuestsDescriptors = value; }
        }
        private List<GemDescriptor> _GemsDescriptors;
        [ProtoBuf.ProtoMember(7, Name=@"GemsDescriptors")]
        public List<GemDescriptor> GemsDescriptors
        {
            get { return _GemsDescriptors; }
            set { _GemsDescriptors = value; }
        }
        private List<HeroTalentDescriptor> _HeroTalentsDescriptors;
        [ProtoBuf.ProtoMember(8, Name=@"HeroTalentsDescriptors")]
        public List<HeroTalentDescriptor> HeroTalentsDescriptors
        {
            get { return _HeroTalentsDescriptors; }
            set { _HeroTalentsDescriptors = value; }
        }
        private List<MaterialDescriptor> _MaterialDescriptors;
        [ProtoBuf.ProtoMember(9, Name=@"MaterialDescriptors")]
        public List<MaterialDescriptor> MaterialDescriptors
        {
            get { return _MaterialDescriptors; }
            set { _MaterialDescriptors = value; }
        }
        private List<CraftRecipeDescriptor> _CraftRecipeDescriptors;
        [ProtoBuf.ProtoMember(10, Name=@"CraftRecipeDescriptors")]
        public List<CraftRecipeDescriptor> CraftRecipeDescriptors
        {
            get { return _CraftRecipeDescriptors; }
            set { _CraftRecipeDescriptors = value; }
        }
        private List<EquipmentDescriptor> _EquipmentDescriptors;
        [ProtoBuf.ProtoMember(11, Name=@"EquipmentDescriptors")]
        public List<EquipmentDescriptor> EquipmentDescriptors
        {
            get { return _EquipmentDescriptors; }
            set { _EquipmentDescriptors = value; }
        }
        private List<SetDescriptor> _EquipmentSetsDescriptors;
        [ProtoBuf.ProtoMember(12, Name=@"EquipmentSetsDescriptors")]
        public List<SetDescriptor> EquipmentSetsDescriptors
        {
            get { return _EquipmentSetsDescriptors; }
            set { _EquipmentSetsDescriptors = value; }
        }
        private List<VipLevelDescriptor> _VipLevelsDescriptors;
        [ProtoBuf.ProtoMember(13, Name=@"VipLevelsDescriptors")]
        public List<VipLevelDescriptor> VipLevelsDescriptors
        {
            get { return _VipLevelsDescriptors; }
            set { _VipLevelsDescriptors = value; }
        }
        private List<UnitKindModificatorsDescriptor> _UnitKindModificatorDescriptors;
        [ProtoBuf.ProtoMember(14, Name=@"UnitKindModificatorDescriptors")]
        public List<UnitKindModificatorsDescriptor> UnitKindModificatorDescriptors
        {
            get { return _UnitKindModificatorDescriptors; }
            set { _UnitKindModificatorDescriptors = value; }
        }
        private List<ShopItemDescriptor> _ShopItemsDescriptors;
        [ProtoBuf.ProtoMember(15, Name=@"ShopItemsDescriptors")]
        public List<ShopItemDescriptor> ShopItemsDescriptors
        {
            get { return _ShopItemsDescriptors; }
            set { _ShopItemsDescriptors = value; }
        }
        private List<BoosterDescriptor> _BoostItemsDescriptors;
        [ProtoBuf.ProtoMember(16, Name=@"BoostItemsDescriptors")]
        public List<BoosterDescriptor> BoostItemsDescriptors
        {
            get { return _BoostItemsDescriptors; }
            set { _BoostItemsDescriptors = value; }
        }
        /// <summary>
        /// Numbering jumps from 16 to 18. Tag 17 is not mapped in this class, so data arriving
        /// under it lands in extension data instead of any list.
        /// </summary>
        private List<LootContainerDescriptor> _LootContainers;
        [ProtoBuf.ProtoMember(18, Name=@"LootContainers")]
        public List<LootContainerDescriptor> LootContainers
        {
            get { return _LootContainers; }
            set { _LootContainers = value; }
        }
        private List<BoostKind> _HeroReliableBoosts;
        /// <summary>
        /// A list of enums written with TwosComplement and no packing: each BoostKind becomes its
        /// own varint entry under tag 19. For example, three boosts produce three tag-19 entries in
        /// list order.
        /// </summary>
        [ProtoBuf.ProtoMember(19, Name=@"HeroReliableBoosts", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public List<BoostKind> HeroReliableBoosts
        {
            get { return _HeroReliableBoosts; }
            set { _HeroReliableBoosts = value; }
        }
        private List<AllianceRolePermissions> _AllianceRoles;
        [ProtoBuf.ProtoMember(20, Name=@"AllianceRoles")]
        public List<AllianceRolePermissions> AllianceRoles
        {
            get { return _AllianceRoles; }
            set { _AllianceRoles = value; }
        }
        /// <summary>
        /// Numbering jumps from 20 to 22, leaving tag 21 unmapped in this class, just as 17 is
        /// above.
        /// </summary>
        private List<GeneralConstDescriptor> _Consts;
        [ProtoBuf.ProtoMember(22, Name=@"Consts")]
        public List<GeneralConstDescriptor> Consts
        {
            get { return _Consts; }
            set { _Consts = value; }
        }
        private List<HelpEntry> _HelpEntries;
        [ProtoBuf.ProtoMember(23, Name=@"HelpEntries")]
        public List<HelpEntry> HelpEntries
        {
            get { return _HelpEntries; }
            set { _HelpEntries = value; }
        }
        private List<AllianceHallKindDescriptor> _AHBonuses;
        [ProtoBuf.ProtoMember(24, Name=@"AHBonuses")]
        public List<AllianceHallKindDescriptor> AHBonuses
        {
            get { return _AHBonuses; }
            set { _AHBonuses = value; }
        }
        private List<PushNotificationCategoryData> _PushCategories;
        [ProtoBuf.ProtoMember(25, Name=@"PushCategories")]
        public List<PushNotificationCategoryData> PushCategories
        {
            get { return _PushCategories; }
            set { _PushCategories = value; }
        }
        private List<RuinsChars> _RuinChars;
        [ProtoBuf.ProtoMember(26, Name=@"RuinChars")]
        public List<RuinsChars> RuinChars
        {
            get { return _RuinChars; }
            set { _RuinChars = value; }
        }
        private List<SatelliteEventDescriptor> _SatelliteEventDescriptors;
        [ProtoBuf.ProtoMember(27, Name=@"SatelliteEventDescriptors")]
        public List<SatelliteEventDescriptor> SatelliteEventDescriptors
        {
            get { return _SatelliteEventDescriptors; }
            set { _SatelliteEventDescriptors = value; }
        }
        private List<TierPriceData> _FixedPrices;
        [ProtoBuf.ProtoMember(28, Name=@"FixedPrices")]
        public List<TierPriceData> FixedPrices
        {
            get { return _FixedPrices; }
            set { _FixedPrices = value; }
        }
        private List<ChestSpinChars> _ChestSpinChars;
        [ProtoBuf.ProtoMember(29, Name=@"ChestSpinChars")]
        public List<ChestSpinChars> ChestSpinChars
        {
            get { return _ChestSpinChars; }
            set { _ChestSpinChars = value; }
        }
        private List<SatelliteDescriptor> _SatelliteDescriptors;
        [ProtoBuf.ProtoMember(30, Name=@"SatelliteDescriptors")]
        public List<SatelliteDescriptor> SatelliteDescriptors
        {
            get { return _SatelliteDescriptors; }
            set { _SatelliteDescriptors = value; }
        }
        private List<BuildingType> _BuildingPriorities;
        /// <summary>
        /// Written as one varint entry per BuildingType in list order, and read back in the same
        /// order, so any meaning the sequence carries survives serialization unchanged.
        /// </summary>
        [ProtoBuf.ProtoMember(31, Name=@"BuildingPriorities", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public List<BuildingType> BuildingPriorities
        {
            get { return _BuildingPriorities; }
            set { _BuildingPriorities = value; }
        }
        private List<CvCFinalReward> _CvCFinalRewards;
        [ProtoBuf.ProtoMember(32, Name=@"CvCFinalRewards")]
        public List<CvCFinalReward> CvCFinalRewards
        {
            get { return _CvCFinalRewards; }
            set { _CvCFinalRewards = value; }
        }
        /// <summary>
        /// The highest tag in use is 33. A new list needs a number that no member above already
        /// uses, or two lists would decode into each other.
        /// </summary>
        private List<ReferralReward> _ReferralRewards;
        [ProtoBuf.ProtoMember(33, Name=@"ReferralRewards")]
        public List<ReferralReward> ReferralRewards
        {
            get { return _ReferralRewards; }
            set { _ReferralRewards = value; }
        }
    }
    
    
    /// <summary>
    /// Carries an API version string and a 64-bit design-data version, both always written. Nothing
    /// here links it to a GDBundle or a GDBytes instance, so any pairing is done by the calling
    /// code.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="GDBundleHeader")]
    public class GDBundleHeader : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public GDBundleHeader() {}

        private string _ApiVersion;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ApiVersion")]
        public string ApiVersion
        {
            get { return _ApiVersion; }
            set { _ApiVersion = value; }
        }
        private long _GDVersion;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"GDVersion", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long GDVersion
        {
            get { return _GDVersion; }
            set { _GDVersion = value; }
        }
    }
    
    
    /// <summary>
    /// Wraps an opaque byte array written as a single length-delimited field. protobuf-net copies
    /// the bytes without interpreting them, so their format is defined entirely by whoever produces
    /// and consumes them.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="GDBytes")]
    public class GDBytes : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public GDBytes() {}

        private byte[] _Bytes;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Bytes")]
        public byte[] Bytes
        {
            get { return _Bytes; }
            set { _Bytes = value; }
        }
    }
    
    
    /// <summary>
    /// Describes a paged query with a start position, a limit and an optional kingdom. Start and
    /// Limit are required, while Kingdom is sent only when it has been set.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="RequestRange")]
    public class RequestRange : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public RequestRange() {}

        private int _Start;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Start", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int Start
        {
            get { return _Start; }
            set { _Start = value; }
        }
        /// <summary>
        /// Neither Start nor Limit is range-checked here; negative values and a Limit of 0
        /// serialize like any other integer.
        /// </summary>
        private int _Limit;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Limit", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int Limit
        {
            get { return _Limit; }
            set { _Limit = value; }
        }
        /// <summary>
        /// The nullable backing field records whether Kingdom was ever set, which the int property
        /// alone cannot show.
        /// </summary>
        private int? _Kingdom;
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Kingdom", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int Kingdom
        {
            // When unset, the getter returns 0. Reading Kingdom therefore cannot tell "no kingdom"
            // from kingdom 0; ShouldSerializeKingdom is what tells them apart.
            get { return _Kingdom ?? default(int); }
            set { _Kingdom = value; }
        }
        /// <summary>
        /// protobuf-net calls this ShouldSerialize method by name convention and omits tag 3 when
        /// it returns false. Setting Kingdom to 0 still makes it return true, so 0 is then sent
        /// explicitly.
        /// </summary>
        public bool ShouldSerializeKingdom() { return _Kingdom != null; }
        /// <summary>
        /// Clears Kingdom back to unset so the next serialization omits tag 3. protobuf-net also
        /// recognizes this Reset method by name.
        /// </summary>
        public void ResetKingdom() { _Kingdom = null; }

    }
    
    
    /// <summary>
    /// A single required long, always written even when 0.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="FreeShieldActivationTicksChangedNotification")]
    public class FreeShieldActivationTicksChangedNotification : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public FreeShieldActivationTicksChangedNotification() {}

        private long _LastActivationTicks;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"LastActivationTicks", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long LastActivationTicks
        {
            get { return _LastActivationTicks; }
            set { _LastActivationTicks = value; }
        }
    }
    
    
    /// <summary>
    /// Uses tags 2 through 6; tag 1 is not mapped, so data sent under it is kept only in extension
    /// data. All five fields are required.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="MRGWebGLAuthorizationRequest")]
    public class MRGWebGLAuthorizationRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public MRGWebGLAuthorizationRequest() {}

        private string _AuthKey;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"AuthKey")]
        public string AuthKey
        {
            get { return _AuthKey; }
            set { _AuthKey = value; }
        }
        private string _UserId;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"UserId")]
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        private string _ApiId;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"ApiId")]
        public string ApiId
        {
            get { return _ApiId; }
            set { _ApiId = value; }
        }
        private string _Language;
        [ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Language")]
        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }
        /// <summary>
        /// The client version travels as a nested sub-message under tag 6, carrying the three
        /// required strings of ClientVersionRequest inside it.
        /// </summary>
        private ClientVersionRequest _ClientVersion;
        [ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"ClientVersion")]
        public ClientVersionRequest ClientVersion
        {
            get { return _ClientVersion; }
            set { _ClientVersion = value; }
        }
    }
    
    
    /// <summary>
    /// Has the same tags and field types as the request above. Bytes produced by one would
    /// therefore decode cleanly as the other, and only the contract type chosen by the caller tells
    /// them apart.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="VKWebGLAuthorizationRequest")]
    public class VKWebGLAuthorizationRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public VKWebGLAuthorizationRequest() {}

        private string _AuthKey;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"AuthKey")]
        public string AuthKey
        {
            get { return _AuthKey; }
            set { _AuthKey = value; }
        }
        private string _UserId;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"UserId")]
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        private string _ApiId;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"ApiId")]
        public string ApiId
        {
            get { return _ApiId; }
            set { _ApiId = value; }
        }
        private string _Language;
        [ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Language")]
        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }
        private ClientVersionRequest _ClientVersion;
        [ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"ClientVersion")]
        public ClientVersionRequest ClientVersion
        {
            get { return _ClientVersion; }
            set { _ClientVersion = value; }
        }
    }
    
    
    /// <summary>
    /// Uses tags 1 to 3, with an access token in place of the key, user and API identifiers. Its
    /// layout does not line up with the other authorization requests: here tag 2 is Language, while
    /// there it is AuthKey.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="FBWebGLAuthorizationRequest")]
    public class FBWebGLAuthorizationRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public FBWebGLAuthorizationRequest() {}

        private string _AccessToken;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"AccessToken")]
        public string AccessToken
        {
            get { return _AccessToken; }
            set { _AccessToken = value; }
        }
        private string _Language;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Language")]
        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }
        private ClientVersionRequest _ClientVersion;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"ClientVersion")]
        public ClientVersionRequest ClientVersion
        {
            get { return _ClientVersion; }
            set { _ClientVersion = value; }
        }
    }
    
    
    /// <summary>
    /// Shares the tag numbers and types of the MRG and VK requests, so the same point about their
    /// interchangeable encodings applies to it.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="OKWebGLAuthorizationRequest")]
    public class OKWebGLAuthorizationRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public OKWebGLAuthorizationRequest() {}

        private string _AuthKey;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"AuthKey")]
        public string AuthKey
        {
            get { return _AuthKey; }
            set { _AuthKey = value; }
        }
        private string _UserId;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"UserId")]
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        private string _ApiId;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"ApiId")]
        public string ApiId
        {
            get { return _ApiId; }
            set { _ApiId = value; }
        }
        private string _Language;
        [ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Language")]
        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }
        private ClientVersionRequest _ClientVersion;
        [ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"ClientVersion")]
        public ClientVersionRequest ClientVersion
        {
            get { return _ClientVersion; }
            set { _ClientVersion = value; }
        }
    }
    
    
    /// <summary>
    /// Describes one linked external account with four required fields. The link kind is a plain
    /// int rather than an enum, so no value set is enforced here.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="SocialLinkInfo")]
    public class SocialLinkInfo : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public SocialLinkInfo() {}

        private string _SocialAccountId;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"SocialAccountId")]
        public string SocialAccountId
        {
            get { return _SocialAccountId; }
            set { _SocialAccountId = value; }
        }
        /// <summary>
        /// A signed 64-bit value written as a varint. Whatever unit the sender uses is not recorded
        /// in the message itself.
        /// </summary>
        private long _LinkedAtUTC;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"LinkedAtUTC", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long LinkedAtUTC
        {
            get { return _LinkedAtUTC; }
            set { _LinkedAtUTC = value; }
        }
        private string _Email;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Email")]
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
        /// <summary>
        /// Kept as an int, the same type as RemoveSocialAccountRequest.SocialLinkKind, so a value
        /// read here can be passed there directly.
        /// </summary>
        private int _SocialLinkKindId;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"SocialLinkKindId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int SocialLinkKindId
        {
            get { return _SocialLinkKindId; }
            set { _SocialLinkKindId = value; }
        }
    }
    
    
    /// <summary>
    /// Holds the list of linked accounts, created in the constructor so it is never null after
    /// construction or deserialization. With no links the message encodes to zero bytes.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="LinkedSocialAccounts")]
    public class LinkedSocialAccounts : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public LinkedSocialAccounts()
        {
            this.SocialAccsList = new List<SocialLinkInfo>();
        }

        private List<SocialLinkInfo> _SocialAccsList;
        [ProtoBuf.ProtoMember(1, Name=@"SocialAccsList")]
        public List<SocialLinkInfo> SocialAccsList
        {
            get { return _SocialAccsList; }
            set { _SocialAccsList = value; }
        }
    }
    
    
    /// <summary>
    /// Identifies the account link to remove only by its integer kind, so at most one link per kind
    /// can be singled out through this message.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="RemoveSocialAccountRequest")]
    public class RemoveSocialAccountRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public RemoveSocialAccountRequest() {}

        private int _SocialLinkKind;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"SocialLinkKind", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int SocialLinkKind
        {
            get { return _SocialLinkKind; }
            set { _SocialLinkKind = value; }
        }
    }
    
    
    /// <summary>
    /// Returns one required string under tag 1. FBWebGLAuthorizationRequest also puts its
    /// AccessToken under tag 1 as a string, so the first field of each decodes the same way.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="WebGLAuthorizationResponse")]
    public class WebGLAuthorizationResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public WebGLAuthorizationResponse() {}

        private string _AccessToken;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"AccessToken")]
        public string AccessToken
        {
            get { return _AccessToken; }
            set { _AccessToken = value; }
        }
    }
    
    
    /// <summary>
    /// Carries a single required free-text string. Any structure inside the text is left to the
    /// code that reads it.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="TextCommand")]
    public class TextCommand : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public TextCommand() {}

        private string _Text;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Text")]
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
    }
    
    
    /// <summary>
    /// Holds an unsigned quantity and an item identifier. ulong written with TwosComplement is a
    /// plain varint, so very large quantities still encode, using up to ten bytes.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="AllianceShopItemBought")]
    public class AllianceShopItemBought : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public AllianceShopItemBought() {}

        private ulong _Quantity;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Quantity", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public ulong Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        private string _ItemId;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ItemId")]
        public string ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }
    }
    
    
    /// <summary>
    /// Has exactly the same tags and types as AllianceShopItemBought, so the two encodings are
    /// indistinguishable on the wire and only the message type chosen by the caller separates them.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="ItemAddedToAlianceShop")]
    public class ItemAddedToAlianceShop : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public ItemAddedToAlianceShop() {}

        private ulong _Quantity;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Quantity", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public ulong Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        private string _ItemId;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ItemId")]
        public string ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }
    }
    
    
    /// <summary>
    /// Wraps a single long in its own message, so it can be sent as a standalone payload. An Id of
    /// 0 is still written because the field is required.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="NewsId")]
    public class NewsId : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public NewsId() {}

        private long _Id;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
    }
    
    
    /// <summary>
    /// A single required reason string under tag 1.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="KillInfo")]
    public class KillInfo : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public KillInfo() {}

        private string _Reason;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Reason")]
        public string Reason
        {
            get { return _Reason; }
            set { _Reason = value; }
        }
    }
    
    
    /// <summary>
    /// Pairs a nested LootBag with a kind that says what caused the change. Both fields are
    /// required.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="InventoryDeltaNotification")]
    public class InventoryDeltaNotification : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        /// <summary>
        /// Kind starts as OtherDelta rather than the enum's zero value, so a notification built
        /// without setting Kind, or decoded without tag 2, reports OtherDelta.
        /// </summary>
        public InventoryDeltaNotification() {
            _Kind = InventoryDeltaKind.OtherDelta;
        }

        private LootBag _LootBag;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"LootBag")]
        public LootBag LootBag
        {
            get { return _LootBag; }
            set { _LootBag = value; }
        }
        private InventoryDeltaKind _Kind;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Kind", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public InventoryDeltaKind Kind
        {
            get { return _Kind; }
            set { _Kind = value; }
        }
    }
    
    
    /// <summary>
    /// One unsigned amount. The type rules out negative values, so any decrease has to be expressed
    /// by the sender's own convention.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="PrestigePoints")]
    public class PrestigePoints : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public PrestigePoints() {}

        private ulong _Amount;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Amount", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public ulong Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
    }
    
    
    /// <summary>
    /// Combines a required opponents pair with a task list. The list is created in the constructor,
    /// so a response with no tasks decodes to an empty list rather than null.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="RivalsInfoAndTasksResponse")]
    public class RivalsInfoAndTasksResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public RivalsInfoAndTasksResponse() {
            this.Tasks = new List<LadderTaskInfo>();
        }

        private CvCOpponentsPair _Pair;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Pair")]
        public CvCOpponentsPair Pair
        {
            get { return _Pair; }
            set { _Pair = value; }
        }
        private List<LadderTaskInfo> _Tasks;
        [ProtoBuf.ProtoMember(2, Name=@"Tasks")]
        public List<LadderTaskInfo> Tasks
        {
            get { return _Tasks; }
            set { _Tasks = value; }
        }
    }
    
    
    /// <summary>
    /// Describes one change to a unit count, keyed by unit type and a ruin level. All three fields
    /// are required and always written.
    /// </summary>
    [ProtoBuf.ProtoContract(Name="UnitDelta")]
    public class UnitDelta : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }
        public UnitDelta() {}

        private CombatUnitType _UnitType;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"UnitType", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public CombatUnitType UnitType
        {
            get { return _UnitType; }
            set { _UnitType = value; }
        }
        /// <summary>
        /// Delta is unsigned, so it holds a count of zero or more; the message itself carries no
        /// sign.
        /// </summary>
        private ulong _Delta;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Delta", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public ulong Delta
        {
            get { return _Delta; }
            set { _Delta = value; }
        }
        /// <summary>
        /// Always written, so a level of 0 is sent explicitly rather than left out.
        /// </summary>
        private int _ForRuinLevel;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"ForRuinLevel", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int ForRuinLevel
        {
            get { return _ForRuinLevel; }
            set { _ForRuinLevel = value; }
        }
    }
}
