/*
 * Defines the shop's protobuf-net messages: a single offer with price tiers, bundle kinds, timing,
 * contents and gold figures; a wrapper that pairs an offer with a string key; a container for
 * regular and special offers; a purchase-capture request; and per-language bundle names. Each
 * class only holds data. protobuf-net writes and reads it by the numbers in the ProtoMember
 * attributes, so those numbers define the wire format, not declaration order or property names.
 * Optional scalars use a nullable backing field with ShouldSerialize and Reset methods, so an
 * unset value can be told apart from an explicit default. Every class keeps an extension object so
 * fields it does not declare survive a read and write round trip.
 */
namespace BelneVo.Flibustiers.Common.Api {
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;

    /// <summary>
    ///  Describes special offer for shop.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class BankOffer : global::ProtoBuf.IExtensible {
        /// <summary>
        /// The enum members set here are required and so always written, which means these values
        /// go on the wire when a caller assigns nothing. protobuf-net also runs this constructor
        /// before decoding, so a message that lacks those fields reads back as Price1, Price1 and
        /// Bundle. Because both tiers start equal, a fresh offer reads as undiscounted.
        /// </summary>
        public BankOffer() {
            this.PriceTier = PriceTier.Price1;
            this.PriceTierBeforeDiscount = PriceTier.Price1;
            this.Type_Obsolete = BankItemType_Obsolete.Bundle;
        }

        /// <summary>
        ///  Client can preprocess offers in a special way (for example one of bundle gives seal of approval for free or reduce time before scout jump)
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int OfferId { get; set; }

        /// <summary>
        /// IsRequired makes protobuf-net write this even when it equals the enum's default value,
        /// so a receiver always sees an explicit tier.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public PriceTier PriceTier { get; set; }

        /// <summary>
        ///  Price before discount (if price is not discounted this equals to PriceTier)
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = true)]
        public PriceTier PriceTierBeforeDiscount { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
        public BankItemType_Obsolete Type_Obsolete { get; set; }

        /// <summary>
        /// Only Type_Obsolete gets a constructor value. BundleType_Obsolete starts at its enum's
        /// zero value and is still written because it is required.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = true)]
        public BankBundleType_Obsolete BundleType_Obsolete { get; set; }

        /// <summary>
        /// ShopBundleName.BundleType has the same BankBundleType2 type, so this value can be
        /// matched against entries of a ShopBundleNameList.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = true)]
        public BankBundleType2 BundleType2 { get; set; }

        /// <summary>
        ///  utc timestamp
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true)]
        public long EndTimeUtc { get; set; }

        /// <summary>
        /// Items starts null and nothing in this class creates it, so a caller must assign a
        /// LootBag before using it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true)]
        public LootBag Items { get; set; }

        /// <summary>
        ///  gold for BuyGoldPackOffer
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false)]
        public long GoldPackGold {
            // Returns 0 both when field 11 was never set and after a reset, so a zero here does
            // not prove the sender sent zero; ShouldSerializeGoldPackGold tells the two apart.
            get { return this.__pbn__GoldPackGold.GetValueOrDefault(default(long)); }
            // Any assignment, including 0, makes the backing field non-null, so field 11 will be
            // written.
            set { this.__pbn__GoldPackGold = value; }
        }
        /// <summary>
        /// protobuf-net finds this method by its name and emits field 11 only while it returns
        /// true, that is, while the backing field is non-null.
        /// </summary>
        public bool ShouldSerializeGoldPackGold() {
            return this.__pbn__GoldPackGold != null;
        }
        /// <summary>
        /// Clears the value so field 11 is left out of the next write and the getter falls back to
        /// 0.
        /// </summary>
        public void ResetGoldPackGold() {
            this.__pbn__GoldPackGold = null;
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true)]
        public long FreeGold { get; set; }
        /// <summary>
        /// including VAT, Client currency, not Base Currency
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = true)]
        public long EstimatedPriceInGold { get; set; }

        /// <summary>
        /// how much gold content was in this offer
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = true)]
        public long EstimatedProfitPercents { get; set; }

        [global::ProtoBuf.ProtoMember(13, IsRequired = true)]
        public double Multiplier { get; set; }

        [global::ProtoBuf.ProtoMember(18, IsRequired = true)]
        public int MultiplierWeight { get; set; }

        /// <summary>
        /// Client can use these info to show different offers with same KindId.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = true)]
        public ProtoGuid UniqueOfferId { get; set; }

        [global::ProtoBuf.ProtoMember(17, IsRequired = true)]
        public bool IsSpecialOffer { get; set; }

        [global::ProtoBuf.ProtoMember(19, IsRequired = false)]
        public bool FirstTimeGoldBundle {
            // Reads false both when unset and when explicitly set to false;
            // ShouldSerializeFirstTimeGoldBundle tells the cases apart.
            get { return this.__pbn__FirstTimeGoldBundle.GetValueOrDefault(default(bool)); }
            set { this.__pbn__FirstTimeGoldBundle = value; }
        }
        /// <summary>
        /// Returns false only while no value has been assigned since construction or the last
        /// reset, and field 19 is then left out.
        /// </summary>
        public bool ShouldSerializeFirstTimeGoldBundle() {
            return this.__pbn__FirstTimeGoldBundle != null;
        }
        public void ResetFirstTimeGoldBundle() {
            this.__pbn__FirstTimeGoldBundle = null;
        }

        /// <summary>
        ///  Client updates the state of the offer and info of the offer in savedata
        /// </summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = false)]
        public bool AvailiableToPurchase {
            // Same optional pattern as field 19: an absent field reads as false, so this getter
            // alone cannot tell an explicit false from a value that was never sent.
            get { return this.__pbn__AvailiableToPurchase.GetValueOrDefault(default(bool)); }
            set { this.__pbn__AvailiableToPurchase = value; }
        }
        public bool ShouldSerializeAvailiableToPurchase() {
            return this.__pbn__AvailiableToPurchase != null;
        }
        /// <summary>
        /// After this the offer carries no field 20 at all, rather than carrying false.
        /// </summary>
        public void ResetAvailiableToPurchase() {
            this.__pbn__AvailiableToPurchase = null;
        }

        [global::ProtoBuf.ProtoMember(21, IsRequired = true)]
        public bool IsHighlighted { get; set; }

        [global::ProtoBuf.ProtoMember(22, IsRequired = false)]
        [DefaultValue(TriggeredOfferType.UndefinedType)]
        public TriggeredOfferType TriggeredOfferType {
            // Falls back to UndefinedType, the value named in the DefaultValue attribute, so an
            // absent field 22 and an explicit UndefinedType read the same.
            get { return this.__pbn__TriggeredOfferType ?? TriggeredOfferType.UndefinedType; }
            set { this.__pbn__TriggeredOfferType = value; }
        }
        public bool ShouldSerializeTriggeredOfferType() {
            return this.__pbn__TriggeredOfferType != null;
        }
        /// <summary>
        /// Puts the property back to UndefinedType and drops field 22 from the output.
        /// </summary>
        public void ResetTriggeredOfferType() {
            this.__pbn__TriggeredOfferType = null;
        }

        /// <summary>
        /// Holds fields read from the wire that this class does not declare; protobuf-net writes
        /// them back out, so passing an offer on keeps them intact.
        /// </summary>
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            // Extensible creates the store only when createIfMissing is true; a message with no
            // unknown fields can keep this null.
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// A null backing field means the field is absent, which is what each ShouldSerialize
        /// method tests.
        /// </summary>
        private long? __pbn__GoldPackGold;
        private bool? __pbn__FirstTimeGoldBundle;
        private bool? __pbn__AvailiableToPurchase;

        private TriggeredOfferType? __pbn__TriggeredOfferType;
    }

    /// <summary>
    /// Pairs one offer with a string key. The offer is required and the key is optional.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class SpecialOfferData : global::ProtoBuf.IExtensible {
        public SpecialOfferData() { }

        [ProtoMember(1, IsRequired = true)]
        public BankOffer SpecialOffer { get; set; }

        [ProtoMember(2, IsRequired = false)]
        [DefaultValue("")]
        public string SpecialOfferId {
            // Returns an empty string when the key is absent, so an empty key and a missing key
            // look the same through the getter.
            get { return this.__pbn__SpecialOfferId ?? ""; }
            set { this.__pbn__SpecialOfferId = value; }
        }
        /// <summary>
        /// An explicitly assigned empty string is non-null, so it is still written as field 2.
        /// </summary>
        public bool ShouldSerializeSpecialOfferId() {
            return this.__pbn__SpecialOfferId != null;
        }
        public void ResetSpecialOfferId() {
            this.__pbn__SpecialOfferId = null;
        }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }

        private string __pbn__SpecialOfferId;
    }

    /// <summary>
    /// Carries ordinary offers in field 1. Special offers appear both as a single offer with a
    /// separate key (fields 2 and 3) and as a list of key–offer pairs (field 4). Nothing here keeps
    /// the single and list forms in step.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class BankOffers : global::ProtoBuf.IExtensible {
        /// <summary>
        /// The lists start empty so callers can Add without a null check. protobuf-net appends
        /// decoded items to these existing lists, and an empty list writes no bytes.
        /// </summary>
        public BankOffers() {
            this.Offers = new List<BankOffer>();
            this.SpecialOffersV2 = new List<SpecialOfferData>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public List<BankOffer> Offers { get; set; }

        /// <summary>
        ///  Sending buffer fields are used internally. Save data usually don't contain special offer. Save data includes offers when client requests all offers
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public BankOffer SpecialOffer { get; set; }

        /// <summary>
        ///  Sending buffer fields are used internally. Save data usually don't contain special offer. Save data includes offers when client requests all offers
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        public List<SpecialOfferData> SpecialOffersV2 { get; set; }

        /// <summary>
        /// Optional, like SpecialOfferData.SpecialOfferId, and it reads as an empty string when
        /// absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false)]
        [DefaultValue("")]
        public string SpecialOfferId {
            get { return this.__pbn__SpecialOfferId ?? ""; }
            set { this.__pbn__SpecialOfferId = value; }
        }
        public bool ShouldSerializeSpecialOfferId() {
            return this.__pbn__SpecialOfferId != null;
        }
        public void ResetSpecialOfferId() {
            this.__pbn__SpecialOfferId = null;
        }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }

        private string __pbn__SpecialOfferId;
    }

    /// <summary>
    /// Pairs a product id with a UniqueOfferId of the same ProtoGuid type that BankOffer carries in
    /// field 16, so the request names one particular offer instance and not only a product.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class CaptureProductRequest : global::ProtoBuf.IExtensible {
        public CaptureProductRequest() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public string ProductId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ProtoGuid UniqueOfferId { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    /// <summary>
    /// Wraps the descriptor list in a message so it can be sent as one top-level protobuf message.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class SpecialOfferDescriptorsList : global::ProtoBuf.IExtensible {
        public SpecialOfferDescriptorsList() {
            this.Descriptors = new List<SpecialOfferDescriptor>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public List<SpecialOfferDescriptor> Descriptors { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    /// <summary>
    /// One translation: a language and the text in that language, both required.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class LocData : global::ProtoBuf.IExtensible {
        public LocData() { }
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public LanguageKind LanguageKind { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public string LocValue { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    /// <summary>
    /// Localized names for one bundle type. Nothing here prevents two entries with the same
    /// LanguageKind, so a reader choosing a translation must decide which entry wins.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ShopBundleName : global::ProtoBuf.IExtensible {
        public ShopBundleName() {
            this.LocDatas = new List<LocData>();
        }
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public BankBundleType2 BundleType { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public List<LocData> LocDatas { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    /// <summary>
    /// Top-level wrapper for bundle names. Entries are not keyed, so finding one by BundleType
    /// means scanning the list.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ShopBundleNameList : global::ProtoBuf.IExtensible {
        public ShopBundleNameList() {
            this.List = new List<ShopBundleName>();
        }
        [global::ProtoBuf.ProtoMember(1)]
        public List<ShopBundleName> List { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }
}
