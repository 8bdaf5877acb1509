/*
 * Holds the core game-server messages: a 128-bit id split into two 64-bit halves for protobuf,
 * quest completion notices, login and registration replies, a paged report list, and espionage and
 * field battle reports. The login and registration replies give optional scalars nullable backing
 * fields plus ShouldSerialize and Reset methods; protobuf-net recognizes this naming convention
 * when deciding whether to write a member and when clearing it. Battle reports carry each
 * participant twice, as user-only fields on low tags and as container fields on tags 101 to 104.
 * Their getters prefer the low-tag field and fall back to the container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

using ProtoBuf;

#pragma warning disable 1591 // Compensate for incomplete API doc in API tables

namespace BelneVo.Flibustiers.Common.Api
{
    #region Generic

    #region ProtoGuid

    [ProtoContract]
    public class ProtoGuid : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Two ProtoGuids are equal when both halves match, whichever instances hold them.
        /// </summary>
        protected bool Equals(ProtoGuid other)
        {
            return FirstPart == other.FirstPart && SecondPart == other.SecondPart;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ProtoGuid)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The multiplier makes the order of the halves matter, so swapping FirstPart and
                // SecondPart usually gives a different hash.
                return (FirstPart.GetHashCode() * 397) ^ SecondPart.GetHashCode();
            }
        }

        [ProtoMember(1, IsRequired = true)]
        public Int64 FirstPart { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public Int64 SecondPart { get; set; }

        public static ProtoGuid FromGuid(Guid guid)
        {
            // Guid.ToByteArray gives 16 bytes. Bytes 0 to 7 become FirstPart and bytes 8 to 15
            // become SecondPart, read in BitConverter's machine byte order.
            var bytes = guid.ToByteArray();
            return new ProtoGuid { FirstPart = BitConverter.ToInt64(bytes, 0), SecondPart = BitConverter.ToInt64(bytes, 8) };
        }

        public Guid ToGuid()
        {
            // Reverses FromGuid by joining the two halves' bytes into the 16-byte array the Guid
            // constructor needs. ToGuid(FromGuid(g)) returns g when both calls run with the same
            // byte order.
            return new Guid(BitConverter.GetBytes(FirstPart).Concat(BitConverter.GetBytes(SecondPart)).ToArray());
        }

        public static ProtoGuid NewGuid()
        {
            return FromGuid(Guid.NewGuid());
        }

        /// <summary>
        /// Reinterprets the 32-bit hash as unsigned, so a hash of -1 becomes 4294967295. Distinct
        /// ids can crop to the same value.
        /// </summary>
        public uint Crop()
        {
            return (uint)GetHashCode();
        }

        public override string ToString()
        {
            // FirstPart 12 and SecondPart -34 print as "12_-34", the form TryParse reads back.
            return string.Format("{0}_{1}", FirstPart, SecondPart);
        }

        /// <summary>
        /// Reverses ToString. "12_-34" splits into two numeric parts and succeeds; "12" and "1_2_3"
        /// have the wrong number of parts, and a non-numeric part also fails. res is null after
        /// every failure.
        /// </summary>
        public static bool TryParse(string guid, out ProtoGuid res)
        {
            res = null;
            var parts = guid.Split('_');
            if (parts.Length != 2)
            {
                return false;
            }
            Int64 part1, part2;
            if (!Int64.TryParse(parts[0], out part1) || !Int64.TryParse(parts[1], out part2))
            {
                return false;
            }
            res = new ProtoGuid { FirstPart = part1, SecondPart = part2 };
            return true;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion

    #region QuestCompletedNotification

    [ProtoContract]
    public class QuestCompletedNotification : IExtensible
    {
        private IExtension extensionData;

        public QuestCompletedNotification()
        {
            // Starts with an empty list so CompletedQuests is not null. protobuf-net adds
            // deserialized items to this list, and when a message carries none the list stays
            // empty.
            this.CompletedQuests = new List<QuestId>();
        }

        [ProtoMember(1)]
        public List<QuestId> CompletedQuests { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public QuestId CurrentSuggestedQuest { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public Int32 CompletedQuestsCount { get; set; }

        public override string ToString()
        {
            // Prints only the suggested quest and the count, not the completed list.
            return string.Format(
                                 "{0}: {1}, {2}: {3}",
                                 "CurrentSuggestedQuest",
                                 CurrentSuggestedQuest,
                                 "CompletedQuestsCount",
                                 CompletedQuestsCount);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion // QuestCompletedNotification

    #endregion // Generic

    #region Login/Register

    #region LoginResponse

    [ProtoContract]
    public class LoginResponse : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Null means the maintenance time is absent from the message.
        /// </summary>
        private Int64? serverMaintenanceEndTicksUtc;

        private bool? suggestUpdateClient;

        /// <summary>
        /// Tag numbers are not in declaration order (8 and 5 come before 2). The tag, not the
        /// position, identifies each field.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public BoolAck LoginResult { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public LicenseAgreementVersion LicenseAgreementVersion { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public ServerVersion ServerVersion { get; set; }

        [ProtoMember(2)]
        public SubServerRedirectData RedirectHost { get; set; }

        [ProtoMember(3)]
        public UserId MyUserId { get; set; }

        [ProtoMember(4)]
        public Int64 ServerMaintenanceEndTicksUtc
        {
            get
            {
                // Returns 0 when the value was never set or was reset. Use
                // ShouldSerializeServerMaintenanceEndTicksUtc to tell an absent value from an
                // explicit 0.
                return serverMaintenanceEndTicksUtc.GetValueOrDefault();
            }
            set
            {
                serverMaintenanceEndTicksUtc = value;
            }
        }

        /// <summary>
        /// protobuf-net checks this before writing tag 4, so the field is written only after a set,
        /// including a set to 0.
        /// </summary>
        public bool ShouldSerializeServerMaintenanceEndTicksUtc()
        {
            return serverMaintenanceEndTicksUtc.HasValue;
        }

        /// <summary>
        /// Returns the field to absent, so the next serialization leaves it out.
        /// </summary>
        public void ResetServerMaintenanceEndTicksUtc()
        {
            serverMaintenanceEndTicksUtc = null;
        }

        [ProtoMember(6)]
        public bool SuggestUpdateClient
        {
            get
            {
                // Reads false when the flag was never set.
                return suggestUpdateClient.GetValueOrDefault();
            }
            set
            {
                suggestUpdateClient = value;
            }
        }

        /// <summary>
        /// Same rule for tag 6: it is written only after an explicit set, even a set to false.
        /// </summary>
        public bool ShouldSerializeSuggestUpdateClient()
        {
            return suggestUpdateClient.HasValue;
        }

        public void ResetSuggestUpdateClient()
        {
            suggestUpdateClient = null;
        }

        [ProtoMember(7)]
        public SideClientLoginResponseData RespData { get; set; }

        public override string ToString()
        {
            // Prints five fields. The maintenance time appears as raw ticks and shows 0 when
            // absent.
            return string.Format(
                                 "{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}",
                                 "LoginResult",
                                 LoginResult,
                                 "ServerVersion",
                                 ServerVersion,
                                 "RedirectHost",
                                 RedirectHost,
                                 "MyUserId",
                                 MyUserId,
                                 "ServerMaintenanceEndTicksUtc",
                                 ServerMaintenanceEndTicksUtc);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion

    #region RegistrationResponse

    [ProtoContract]
    public class RegistrationResponse : IExtensible
    {
        private IExtension extensionData;

        private Int64? serverMaintenanceEndTicksUtc;

        /// <summary>
        /// Null means absent from the message.
        /// </summary>
        private string redirectHost;

        [ProtoMember(1)]
        public TokenData Token { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public BoolAck RegistrationResult { get; set; }

        [ProtoMember(3)]
        public Int64 ServerMaintenanceEndTicksUtc
        {
            get
            {
                return serverMaintenanceEndTicksUtc.GetValueOrDefault();
            }
            set
            {
                serverMaintenanceEndTicksUtc = value;
            }
        }

        public bool ShouldSerializeServerMaintenanceEndTicksUtc()
        {
            return serverMaintenanceEndTicksUtc.HasValue;
        }

        public void ResetServerMaintenanceEndTicksUtc()
        {
            serverMaintenanceEndTicksUtc = null;
        }

        [ProtoMember(4)]
        [DefaultValue("")]
        public string RedirectHost
        {
            get
            {
                // Never returns null; an absent host reads as an empty string.
                return redirectHost ?? "";
            }
            set
            {
                redirectHost = value;
            }
        }

        /// <summary>
        /// Tag 4 is considered for writing only after a value has been assigned.
        /// </summary>
        public bool ShouldSerializeRedirectHost()
        {
            return redirectHost != null;
        }

        public void ResetRedirectHost()
        {
            redirectHost = null;
        }

        public override string ToString()
        {
            return string.Format(
                                 "{0}: {1}, {2}: {3}",
                                 "Token",
                                 Token,
                                 "RegistrationResult",
                                 RegistrationResult);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion

    #endregion

    #region Battle

    #region ReportContainer

    /// <summary>
    /// Holds one page of reports; HasMore tells the caller whether another page follows.
    /// </summary>
    [ProtoContract]
    public class ReportContainer : ISupportsPaging, IExtensible
    {
        private IExtension extensionData;

        public ReportContainer()
        {
            // Starts empty so Reports is not null, even for a reply that carries no reports.
            Reports = new List<ReportWrapperWithId>();
        }

        [ProtoMember(1)]
        public List<ReportWrapperWithId> Reports { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public BoolAck Result { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public Boolean HasMore { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion // ReportContainer

    #region EspionageReport

    [ProtoContract]
    public class EspionageReport : IBattleReport, ICityBattleReport, IExtensible
    {
        private IExtension extensionData;

        #region IBattleReport Members

        /// <summary>
        /// A successful espionage counts as an attacker win for code that reads reports through
        /// IBattleReport.
        /// </summary>
        public bool AttackerWon
        {
            get
            {
                return Succeeded;
            }
        }

        #endregion

        [ProtoMember(1, IsRequired = true)]
        public bool Succeeded { get; set; }

        [ProtoMember(4, IsRequired = false)]
        public UserId ObsoleteAttackerId { get; set; }

        /// <summary>
        /// Carries the same participant as ObsoleteAttackerId, but through a container that can
        /// name either a user or an alliance hall.
        /// </summary>
        [ProtoMember(101)]
        public ReportIdContainer AttackerId { get; set; }

        [ProtoMember(5, IsRequired = false)]
        public UserId ObsoleteDefenderId { get; set; }

        [ProtoMember(102)]
        public ReportIdContainer DefenderId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public UserReportInfo ObsoleteAttackerInfo { get; set; }

        [ProtoMember(103)]
        public ReportInfoContainer AttackerInfo { get; set; }

        [ProtoMember(3, IsRequired = false)]
        public UserReportInfo ObsoleteDefenderInfo { get; set; }

        [ProtoMember(104)]
        public ReportInfoContainer DefenderInfo { get; set; }

        /// <summary>
        /// Spies that survived are reported separately from the losses in the matching delta field.
        /// </summary>
        [ProtoMember(10, IsRequired = true)]
        public ArmyState SurvivedAttackerSpies { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public ArmyDelta AttackerLosses { get; set; }

        [ProtoMember(12, IsRequired = true)]
        public ArmyState SurvivedDefenderSpies { get; set; }

        [ProtoMember(13, IsRequired = true)]
        public ArmyDelta DefenderLosses { get; set; }

        [ProtoMember(23, IsRequired = false)]
        public ExtendedBoostList AttackerBoosts { get; set; }

        [ProtoMember(24, IsRequired = false)]
        public ExtendedBoostList DefenderBoosts { get; set; }

        [ProtoMember(25, IsRequired = false)]
        public LootBag DefenderResources { get; set; }

        [ProtoMember(26, IsRequired = false)]
        public ArmyState DefenderArmy { get; set; }

        /// <summary>
        /// Returns ObsoleteAttackerInfo when it is set. Otherwise it reads the container, which
        /// needs AttackerInfo to be non-null and yields null when the container holds alliance hall
        /// info (kind 2).
        /// </summary>
        public UserReportInfo GetAttackerInfo()
        {
            return ObsoleteAttackerInfo ?? AttackerInfo.UserReportInfo;
        }

        /// <summary>
        /// Same precedence for the defender: ObsoleteDefenderInfo first, then
        /// DefenderInfo.UserReportInfo.
        /// </summary>
        public UserReportInfo GetDefenderInfo()
        {
            return ObsoleteDefenderInfo ?? DefenderInfo.UserReportInfo;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion // EspionageReport

    #region FieldBattleReport

    [ProtoContract]
    public class FieldBattleReport : IBattleReport, IExtensible
    {
        private IExtension extensionData;

        public FieldBattleReport()
        {
            // Gives BattleResult a value before any properties are assigned; deserializing
            // required tag 19 replaces it.
            BattleResult = BattleResult.AttackerWon;
        }

        [ProtoMember(1, IsRequired = true)]
        public KingdomLocation DepositLocation { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ResourceSpotKind DepositKind { get; set; }

        [ProtoMember(19, IsRequired = true)]
        public BattleResult BattleResult { get; set; }

        [ProtoMember(2, IsRequired = false)]
        public UserId ObsoleteAttacker { get; set; }

        [ProtoMember(101)]
        public ReportIdContainer AttackerId { get; set; }

        [ProtoMember(6, IsRequired = false)]
        public UserId ObsoleteDefender { get; set; }

        [ProtoMember(102)]
        public ReportIdContainer DefenderId { get; set; }

        [ProtoMember(7)]
        public UserReportInfo ObsoleteAttackerInfo { get; set; }

        [ProtoMember(103)]
        public ReportInfoContainer AttackerInfo { get; set; }

        [ProtoMember(8)]
        public UserReportInfo ObsoleteDefenderInfo { get; set; }

        [ProtoMember(104)]
        public ReportInfoContainer DefenderInfo { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public ArmyState SurvivedAttackerArmy { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public ArmyDelta AttackerLosses { get; set; }

        [ProtoMember(12, IsRequired = true)]
        public ArmyState SurvivedDefenderArmy { get; set; }

        [ProtoMember(13, IsRequired = true)]
        public ArmyDelta DefenderLosses { get; set; }

        [ProtoMember(23, IsRequired = true)]
        public ExtendedBoostList AttackerBoosts { get; set; }

        [ProtoMember(24, IsRequired = true)]
        public ExtendedBoostList DefenderBoosts { get; set; }

        /// <summary>
        /// ObsoleteAttackerInfo wins when set. Otherwise AttackerInfo must be non-null, and the
        /// result is null for alliance hall participants.
        /// </summary>
        public UserReportInfo GetAttackerInfo()
        {
            return ObsoleteAttackerInfo ?? AttackerInfo.UserReportInfo;
        }

        /// <summary>
        /// Same precedence for the defender side.
        /// </summary>
        public UserReportInfo GetDefenderInfo()
        {
            return ObsoleteDefenderInfo ?? DefenderInfo.UserReportInfo;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion // FieldBattleReport

    #endregion // Battle
}
