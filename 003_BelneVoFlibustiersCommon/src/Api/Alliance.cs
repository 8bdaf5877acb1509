/*
 * Defines alliance management messages for changing admission type and description, mailing the
 * alliance, expelling a member with an optional note, and reporting the alliance shop's history
 * and stock. ExpelMemberRequest shows the optional-string pattern: a nullable backing field and a
 * getter that maps null to an empty string. Its ShouldSerialize and Reset methods are what
 * protobuf-net calls by name to decide whether to write the field and how to clear it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChangeAdmissionTypeRequest : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceAdmissionType AllianceType { get; set; }
    }

    [ProtoContract]
    public class ChangeDescriptionRequest : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Text { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LanguageKind LanguageKind { get; set; }
    }

    [ProtoContract]
    public class MessageToAllianceRequest : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)] 
        public string Subject { get; set; }

        [ProtoMember(2, IsRequired = true)] 
        public string Body { get; set; }
    }

    [ProtoContract]
    public class ExpelMemberRequest : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Null means the note was never set; keeping it apart from an empty string lets
        /// ShouldSerializeOptionalMessage tell "unset" from "set to empty".
        /// </summary>
        private string optionalMessage;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public UserId MemberId { get; set; }

        /// <summary>
        /// DefaultValue("") matches the getter's fallback, so a reader that finds no tag 2 sees the
        /// same empty string that an unset field returns.
        /// </summary>
        [ProtoMember(2), DefaultValue("")]
        public string OptionalMessage
        {
            get { return optionalMessage ?? ""; }
            set { optionalMessage = value; }
        }

        /// <summary>
        /// Returns false only when the backing field is null, so tag 2 is skipped for an unset note
        /// but still written for an explicitly assigned empty string.
        /// </summary>
        public bool ShouldSerializeOptionalMessage()
        {
            return optionalMessage != null;
        }

        /// <summary>
        /// Puts the note back to unset: the getter then yields an empty string and the next
        /// serialisation omits tag 2.
        /// </summary>
        public void ResetOptionalMessage()
        {
            optionalMessage = null;
        }

    }

    [ProtoContract]
    public class AllianceShopHistory : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public AllianceShopHistory()
        {
            Events = new List<AllianceShopEvent>();
        }
        [ProtoMember(1)]
        public System.Collections.Generic.List<AllianceShopEvent> Events { get; set; }
    }

    [ProtoContract]
    public class AllianceShopEvent : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string ItemId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Quantity { get; set; }

        /// <summary>
        /// Required bool, so false is written explicitly instead of being left out.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public bool IsAddedOrBought { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public UserInfoCropped User { get; set; }

        /// <summary>
        /// Required long; 0 is still written, and this class does no time conversion on it.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public long TimeOfEventTicks { get; set; }
    }

    [ProtoContract]
    public class ItemPresentInTheAllianceShop : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string ItemId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LimitedQuantity LimitedQuantity { get; set; }
    }
}
