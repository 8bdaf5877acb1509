/*
 * Defines the protobuf-net messages for device data, registration, login through several
 * providers, account linking, redirects, renaming, maintenance times and server version checks.
 * Numbered members fix the wire tags, and members marked IsRequired are written even at their
 * default value. Nested contracts such as SideClientLoginData, GameCenterAuthData, LinkedUser and
 * ServerVersion travel inside the messages that reference them. Every class keeps an extension
 * object, so unknown fields survive a read-and-write round trip. Three members pair a null or
 * nullable backing field with ShouldSerialize and Reset methods, so an unset value stays off the
 * wire while its getter still returns 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class DeviceData : IExtensible
    {
        /// <summary>
        /// Collects fields whose tags this contract doesn't declare; the same field and the same
        /// explicit interface method recur in every class below and serve only protobuf-net.
        /// </summary>
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// DeviceToken and DeviceLanguage are also required, and DeviceLanguage uses LanguageKind
        /// rather than the free-form Language string that the login requests carry.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string DeviceToken { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LanguageKind DeviceLanguage { get; set; }

        /// <summary>
        /// DevicePlatform and TimeZone are plain ints with no range check, and because they are
        /// required a value of 0 is still written rather than omitted.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public int DevicePlatform { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int TimeZone { get; set; }
    }

    [ProtoContract]
    public class RegistrationRequest : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Null means the language was never set, and the property reads it as an empty string, so
        /// only this field can tell unset apart from an assigned empty string.
        /// </summary>
        private string language;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string UserName { get; set; }

        [ProtoMember(2)]
        [System.ComponentModel.DefaultValue("")]
        public string Language
        {
            // Returns "" for null, so callers never see null; for example, a new request reads
            // Language as "" while ShouldSerializeLanguage returns false.
            get { return language ?? ""; }
            set { language = value; }
        }

        /// <summary>
        /// protobuf-net calls this by name before writing tag 2, and while the field is null it
        /// returns false, so tag 2 is left out.
        /// </summary>
        public bool ShouldSerializeLanguage()
        {
            return language != null;
        }

        public void ResetLanguage()
        {
            // Returns the field to its unset state, after which ShouldSerializeLanguage returns
            // false and tag 2 is left out of the next write.
            language = null;
        }

        [ProtoMember(3, IsRequired = true)]
        public ClientVersionRequest ClientVersion { get; set; }
    }

    [ProtoContract]
    public class MRLoginRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string MRUserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string OTPHash { get; set; }

        /// <summary>
        /// IPv4 is a free-form string, and nothing here checks its format.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public string IPv4 { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ClientVersionRequest ClientVersion { get; set; }

        /// <summary>
        /// Language is a plain required string here, unlike the optional Language in
        /// RegistrationRequest, which has a null-to-empty getter.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public string Language { get; set; }
    }

    [ProtoContract]
    public class MRPurchasingParams : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string IpAddress { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string LocalizedDescription { get; set; }

        /// <summary>
        /// UniqueOfferId uses the ProtoGuid contract rather than System.Guid, so its wire layout
        /// comes from that type.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public ProtoGuid UniqueOfferId { get; set; }
    }

    [ProtoContract]
    public class MRRedirectLinkResponse : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Both members are required and written independently, and nothing here ties the content
        /// of RedirectLink to Result.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public BoolAck Result { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string RedirectLink { get; set; }
    }

    [ProtoContract]
    public class FBRedirectParamsResponse : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// FBRedirectParamsResponse and VKRedirectParamsResponse have identical members and tags
        /// but are separate contracts, so a change to one doesn't carry over to the other.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string UriWithoutHost { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Params { get; set; }
    }

    [ProtoContract]
    public class VKRedirectParamsResponse : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string UriWithoutHost { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Params { get; set; }
    }

    [ProtoContract]
    public class FBAvailableProductsPathResponse : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string UriWithoutHost { get; set; }
    }

    [ProtoContract]
    public class FBAccessTokenAvailable : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string AccessToken { get; set; }

        /// <summary>
        /// If able, after-login should execute this SocialActionKind
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int AcquiredAfterSocialActionKind { get; set; }
    }

    [ProtoContract]
    public class GetFBRedirectParamsRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// SocialActionKind is an int, not an enum, so any value decodes; FBAccessTokenAvailable
        /// carries a value of this kind back in its tag 2.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int SocialActionKind { get; set; }
    }

    [ProtoContract]
    public class GetVKRedirectParamsRequest : IExtensible
    {
        /// <summary>
        /// Has no members, so its body on the wire is empty and the message type alone carries the
        /// request; any fields a sender adds with unknown tags land in the extension object.
        /// </summary>
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class GetFBAvailableProductsPathRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class FBRegistrationRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// FBRegistrationRequest, VKLinkRequest and GPRegistrationRequest share one shape, a single
        /// required AccessToken at tag 1, yet remain distinct types.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string AccessToken { get; set; }
    }

    [ProtoContract]
    public class VKLinkRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string AccessToken { get; set; }
    }

    [ProtoContract]
    public class MRGSideClientLoginData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// MRGSideClientLoginData and VKSideClientLoginData each hold only a UserId string and
        /// travel nested inside SideClientLoginData.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string UserId { get; set; }
    }

    [ProtoContract]
    public class VKSideClientLoginData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string UserId { get; set; }
    }

    [ProtoContract]
    public class SideClientLoginData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// SideClientProviderKind is a required int, while the two nested members are optional and
        /// independent on the wire, so nothing here stops both of them, or neither, from being set.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int SideClientProviderKind { get; set; }

        /// <summary>
        /// Not being required, this member is written only when it is non-null.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public MRGSideClientLoginData MRGLoginData { get; set; }

        [ProtoMember(3, IsRequired = false)]
        public VKSideClientLoginData VKLoginData { get; set; }
    }

    [ProtoContract]
    public class SocialIdList : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public SocialIdList()
        {
            // Starts the list empty, so a message with no ids decodes to an empty list rather than
            // null, and repeated tag 1 entries are appended in wire order.
            SocialIds = new List<string>();
        }

        [ProtoMember(1)]
        public List<string> SocialIds { get; set; }
    }

    [ProtoContract]
    public class SocialId : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }
    }

    [ProtoContract]
    public class GameCenterAuthData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// All six members are required and are carried exactly as given; nothing in this contract
        /// validates the signature or the key location.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string PlayerId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string PublicKeyUrl { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string Signature { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public string Salt { get; set; }

        /// <summary>
        /// Timestamp is the only unsigned member, a ulong, so it can't carry negative values.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public ulong Timestamp { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public string BundleId { get; set; }
    }

    [ProtoContract]
    public class GPRegistrationRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string AccessToken { get; set; }
    }

    [ProtoContract]
    public class GCRegistrationRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Wraps GameCenterAuthData as a required nested message at tag 1, instead of the single
        /// token string the other registration requests carry.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public GameCenterAuthData Data { get; set; }
    }

    [ProtoContract]
    public class LinkedUserResponse : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// LinkedUser is optional and may be null after decoding, while Result and the two longs
        /// are required and written even when zero, so readers must null-check LinkedUser.
        /// </summary>
        [ProtoMember(1, IsRequired = false)]
        public LinkedUser LinkedUser { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public BoolAck Result { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public long MyDateUserCreated { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public long MyDateUserLinked { get; set; }
    }

    [ProtoContract]
    public class LinkedUser : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Influence and CitadelLevel are longs while Kingdom is an int, and all seven members are
        /// required, including the nested UserId at tag 7.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public long Influence { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public long CitadelLevel { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int Kingdom { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public long DateUserCreated { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public long DateUserLinked { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public UserId UserId { get; set; }
    }

    [ProtoContract]
    public class TokenData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Port is a string, not a number, here and in SubServerRedirectData, so any numeric
        /// parsing falls to the reader.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string Host { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Port { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string Token { get; set; }
    }

    [ProtoContract]
    public class LoginRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Token and ClientVersion are required, while SideClientLoginData is optional and is left
        /// out when null.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string Token { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ClientVersionRequest ClientVersion { get; set; }

        [ProtoMember(3, IsRequired = false)]
        public SideClientLoginData SideClientLoginData { get; set; }
    }

    [ProtoContract]
    public class SubServerRedirectData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Host { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Port { get; set; }
    }

    [ProtoContract]
    public class MRLoginResponseData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string LoginToken { get; set; }
    }
    
    [ProtoContract]
    public class ServerMaintenanceInfo : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Null means no maintenance end has been assigned, and the property exposes that as 0, so
        /// the getter alone can't tell unset apart from an explicit 0.
        /// </summary>
        private long? serverMaintenanceEndTicksUtc;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Tag 4 is this contract's only field, while ServerVersionResponse sends the same-named
        /// value at tag 3, so the tags of the two contracts are not interchangeable.
        /// </summary>
        [ProtoMember(4)]
        public long ServerMaintenanceEndTicksUtc
        {
            // GetValueOrDefault yields 0 when unset; for example, a new instance reads 0 with
            // ShouldSerialize false, and after setting 0 it still reads 0 but ShouldSerialize
            // returns true.
            get { return serverMaintenanceEndTicksUtc.GetValueOrDefault(); }
            set { serverMaintenanceEndTicksUtc = value; }
        }

        /// <summary>
        /// protobuf-net checks this by name before writing tag 4, so the member is considered for
        /// output only after a value has been assigned.
        /// </summary>
        public bool ShouldSerializeServerMaintenanceEndTicksUtc()
        {
            return serverMaintenanceEndTicksUtc.HasValue;
        }

        public void ResetServerMaintenanceEndTicksUtc()
        {
            // Clears the value back to unset, so the next write omits tag 4 and the getter returns
            // 0.
            serverMaintenanceEndTicksUtc = null;
        }
    }

    [ProtoContract]
    public class ChangeNameRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }
    }

    [ProtoContract]
    public class TutorialNameAndAvatar : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }
        /// <summary>
        /// Name, Avatar and RandomNameChanges are all required, and Avatar and RandomNameChanges
        /// are nested contracts sent whole.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public UserAvatarInfo Avatar { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public ApplyRandomNameChanges RandomNameChanges { get; set; }
    }

    [ProtoContract]
    public class ServerVersionResponse : IExtensible
    {
        private IExtension extensionData;
        private long? serverMaintenanceEndTicksUtc;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Result is the only required member; ServerVersion is written only when non-null, and the
        /// maintenance end only when assigned.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public BoolAck Result { get; set; }

        [ProtoMember(2)]
        public ServerVersion ServerVersion { get; set; }

        [ProtoMember(3)]
        public long ServerMaintenanceEndTicksUtc
        {
            get { return serverMaintenanceEndTicksUtc.GetValueOrDefault(); }
            set { serverMaintenanceEndTicksUtc = value; }
        }

        /// <summary>
        /// Returns false until the setter runs, and again after ResetServerMaintenanceEndTicksUtc,
        /// and in both cases tag 3 is left out.
        /// </summary>
        public bool ShouldSerializeServerMaintenanceEndTicksUtc()
        {
            return serverMaintenanceEndTicksUtc.HasValue;
        }

        public void ResetServerMaintenanceEndTicksUtc()
        {
            serverMaintenanceEndTicksUtc = null;
        }
    }

    [ProtoContract]
    public class ServerVersion : IExtensible
    {
        private IExtension extensionData;
        private string gdPath;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public ServerVersion()
        {
            // Starts Capabilities empty, so a version with no capabilities decodes to an empty
            // list rather than null, and decoded strings are appended in wire order.
            Capabilities = new List<string>();
        }

        /// <summary>
        /// GDVersion is a required long written even when 0, and ApiVersion and ServerBuild are
        /// required strings.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public long GDVersion { get; set; }

        [ProtoMember(2)]
        public List<string> Capabilities { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string ApiVersion { get; set; }

        [ProtoMember(4)]
        [System.ComponentModel.DefaultValue("")]
        public string GDPath
        {
            // Follows the same pattern as RegistrationRequest.Language: null reads as "",
            // ShouldSerializeGDPath keeps tag 4 off the wire until a value is assigned, and
            // ResetGDPath returns the field to null.
            get { return gdPath ?? ""; }
            set { gdPath = value; }
        }

        public bool ShouldSerializeGDPath()
        {
            return gdPath != null;
        }

        public void ResetGDPath()
        {
            gdPath = null;
        }

        [ProtoMember(5, IsRequired = true)]
        public string ServerBuild { get; set; }
    }
}
