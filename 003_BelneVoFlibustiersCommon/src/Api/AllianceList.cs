/*
 * Defines the messages for finding and joining alliances. These cover paged keyword search,
 * creation with its response, invitations and join requests with their lists, member lists with
 * online status, members' city locations, and wall posts. A search sends Start and Limit and gets
 * an AllianceList back. Its TotalFound is a separate required count, so it can differ from the
 * number of entries in List. Optional strings, the search keyword and an invite's sender name, use
 * the null-backed pattern: they are left off the wire when unset and read as an empty string.
 * Submission requests and lists default SubmissionType to Incoming in their constructors.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceNamesList : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public AllianceNamesList()
        {
            List = new List<AllianceInfo>();
        }
        [ProtoMember(1)]
        public List<AllianceInfo> List { get; set; }
    }


    [ProtoContract]
    public class GetAlliancesRequest : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Null means no keyword was set, as opposed to an explicitly empty one; the getter hides
        /// this by returning an empty string.
        /// </summary>
        private string searchKeyWord;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// With DefaultValue("") and the getter's fallback, a request without tag 1 and one with an
        /// unset keyword read the same on both sides.
        /// </summary>
        [ProtoMember(1), DefaultValue("")]
        public string SearchKeyWord
        {
            get { return searchKeyWord ?? ""; }
            set { searchKeyWord = value; }
        }

        /// <summary>
        /// Called by protobuf-net before writing: tag 1 is emitted only when a keyword was
        /// assigned, even if that keyword is an empty string.
        /// </summary>
        public bool ShouldSerializeSearchKeyWord()
        {
            return searchKeyWord != null;
        }

        /// <summary>
        /// Returns the keyword to unset, so the next write omits tag 1 and the getter gives an
        /// empty string.
        /// </summary>
        public void ResetSearchKeyWord()
        {
            searchKeyWord = null;
        }

        /// <summary>
        /// Start and Limit are required ints with no checks in this class: 0 is written explicitly,
        /// and negative values pass through unchanged.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int Start { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int Limit { get; set; }
    }

    [ProtoContract]
    public class AllianceList : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public AllianceList()
        {
            List = new List<AllianceInfo>();
        }

        [ProtoMember(1)]
        public List<AllianceInfo> List { get; set; }

        /// <summary>
        /// Required count that sits apart from List, so a page of 10 entries can report a larger
        /// total.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int TotalFound { get; set; }
    }

    [ProtoContract]
    public class CreateAllianceResponse : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public BoolAck Response { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public AllianceInfo AllianceInfo { get; set; }
    }

    [ProtoContract]
    public class CreateAllianceParams : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string AllianceName { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string AllianceTag { get; set; }

        /// <summary>
        /// Tag 3 is not used by this class. If a peer sends tag 3, it ends up in the extension data
        /// instead of making deserialisation fail.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public AllianceBanner AllianceBanner { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public LanguageKind Language { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public string AllianceDescription { get; set; }
    }

    [ProtoContract]
    public class AllianceInvite : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Backing field for SenderName; null marks an invite with no sender name, which keeps tag
        /// 4 off the wire.
        /// </summary>
        private string senderName;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceInfoCropped AllianceInfo { get; set; }

        /// <summary>
        /// AllianceId uses tag 3 and UtcTicks uses tag 2, so the wire order differs from the
        /// declaration order; peers must agree on the tag numbers.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public AllianceId AllianceId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long UtcTicks { get; set; }

        /// <summary>
        /// Same null-backed optional-string pattern as GetAlliancesRequest.SearchKeyWord, here on
        /// tag 4.
        /// </summary>
        [ProtoMember(4), DefaultValue("")]
        public string SenderName
        {
            get { return senderName ?? ""; }
            set { senderName = value; }
        }

        /// <summary>
        /// Writes tag 4 only when a name was assigned; an empty string assigned on purpose is still
        /// sent.
        /// </summary>
        public bool ShouldSerializeSenderName()
        {
            return senderName != null;
        }

        public void ResetSenderName()
        {
            senderName = null;
        }
    }

    [ProtoContract]
    public class AllianceSubmissionRequest : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceId AllianceId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public UserInfoCropped UserInfo { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public long UtcTicks { get; set; }

        /// <summary>
        /// Separate required UserId next to the UserInfo block; both must be supplied when
        /// serialising.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public UserId AssociatedUser { get; set; }
    }

    [ProtoContract]
    public class AllianceInvitesList : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
        
        /// <summary>
        /// Both lists are filled here, so the side with no invites still reads back as empty
        /// instead of null.
        /// </summary>
        public AllianceInvitesList()
        {
            IncomingRequests = new List<AllianceInvite>();
            OutcomingRequests = new List<AllianceInvite>();
        }
        /// <summary>
        /// Incoming and outgoing invites share one element type, so an invite's direction is known
        /// only from which list holds it.
        /// </summary>
        [ProtoMember(1)]
        public List<AllianceInvite> IncomingRequests { get; set; }

        [ProtoMember(2)]
        public List<AllianceInvite> OutcomingRequests { get; set; }
    }

    [ProtoContract]
    public class AllianceSubmissionRequestList : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Incoming is set before decoding and before a caller fills anything in; because the
        /// property is required, it is always written, even when left at this default.
        /// </summary>
        public AllianceSubmissionRequestList() 
        {
            SubmissionType = SubmissionType.Incoming;
            SubmissionRequests = new List<AllianceSubmissionRequest>();
        }

        [ProtoMember(1, IsRequired = true)]
        public SubmissionType SubmissionType { get; set; }

        [ProtoMember(2)]
        public List<AllianceSubmissionRequest> SubmissionRequests { get; set; }
    }

    [ProtoContract]
    public class AllianceMembersList : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public AllianceMembersList()
        {
            Members = new List<UserInfoCropped>();
            MembersOnline = new List<UserInfoOnlineStatus>();
        }

        /// <summary>
        /// Members and MembersOnline are independent repeated fields; this class keeps no tie
        /// between their lengths or order.
        /// </summary>
        [ProtoMember(1)]
        public List<UserInfoCropped> Members { get; set; }

        [ProtoMember(2)]
        public List<UserInfoOnlineStatus> MembersOnline { get; set; }
    }

    [ProtoContract]
    public class LocationWithCityName : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public KingdomLocation Location { get; set; }
    }

    [ProtoContract]
    public class AllianceMembersLocationsWithCityNamesList : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public AllianceMembersLocationsWithCityNamesList()
        {
            List = new List<LocationWithCityName>();
        }

        [ProtoMember(1)]
        public List<LocationWithCityName> List { get; set; }
    }

    [ProtoContract]
    public class GetAllianceSubmissionsRequest : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Defaults to Incoming, so a request built without setting the type asks for incoming
        /// submissions; the field is required and always sent.
        /// </summary>
        public GetAllianceSubmissionsRequest()
        {
            SubmissionType = SubmissionType.Incoming;
        }

        [ProtoMember(1, IsRequired = true)]
        public SubmissionType SubmissionType { get; set; }
    }

    /// <summary>
    /// Names its target alliance explicitly, unlike MessageToAllianceRequest, which carries only a
    /// subject and body.
    /// </summary>
    [ProtoContract]
    public class AlliancePostWallMessageRequest : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceId AllianceId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Text { get; set; }

    }
}
