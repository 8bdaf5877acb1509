/*
 * Lets a report name a participant that is either a user or an alliance hall. ReportIdContainer,
 * when built through its factories, holds exactly one of the two ids, and readers tell the cases
 * apart by which property is non-null. ReportInfoContainer does the same for participant details
 * and also stores an explicit kind number.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    #region IReportIdContainer

    [ProtoContract]
    public class ReportIdContainer : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Both members are optional. An unset one is left out of the message and reads back as
        /// null.
        /// </summary>
        [ProtoMember(1)] public AllianceHallId AllianceHallId { get; set; }

        [ProtoMember(2)] public UserId UserId { get; set; }

        /// <summary>
        /// AllianceHallId stays null.
        /// </summary>
        public static ReportIdContainer FromUserId(UserId userId)
        {
            return new ReportIdContainer
                   {
                       UserId = userId
                   };
        }

        public static ReportIdContainer FromAllianceHallId(AllianceHallId ahId)
        {
            return new ReportIdContainer
                   {
                       AllianceHallId = ahId
                   };
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion

    #region IReportInfoContainer

    [ProtoContract]
    public class ReportInfoContainer : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)] public int ReportInfoKind { get; set; }

        [ProtoMember(2)] public UserReportInfo UserReportInfo { get; set; }

        [ProtoMember(3)] public AllianceHallInfoCropped AHInfoCropped { get; set; }

        /// <summary>
        /// Kind 1 marks user info; AHInfoCropped stays null.
        /// </summary>
        public static ReportInfoContainer FromUserInfo(UserReportInfo reportInfo)
        {
            return new ReportInfoContainer
                   {
                       ReportInfoKind = 1, UserReportInfo = reportInfo
                   };
        }

        /// <summary>
        /// Kind 2 marks alliance hall info. UserReportInfo stays null, so code that reads
        /// UserReportInfo directly gets null for these containers.
        /// </summary>
        public static ReportInfoContainer FromAHInfo(AllianceHallInfoCropped reportInfo)
        {
            return new ReportInfoContainer
                   {
                       ReportInfoKind = 2, AHInfoCropped = reportInfo
                   };
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    #endregion
}
