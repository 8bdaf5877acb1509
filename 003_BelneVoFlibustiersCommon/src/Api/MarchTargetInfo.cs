/*
 * Describes the target of a march with a required int MarchTargetKind and three optional info
 * members. Each static factory fills exactly one info member and sets the matching kind, so the
 * two stay in step; nothing else here checks that they agree.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchTargetInfo : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// Stored as an int rather than the enum, so readers cast it back to MarchTargetKind.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int MarchTargetKind { get; set; }

        [ProtoMember(2)]
        public UserInfoCropped UserInfo { get; set; }

        [ProtoMember(3)]
        public AllianceHallInfoCropped AllianceHallInfo { get; set; }

        [ProtoMember(4)]
        public NpcCitadelInfoCropped NpcCitadelInfo { get; set; }

        public static MarchTargetInfo FromUserInfo(UserInfoCropped userInfo)
		{
            return new MarchTargetInfo
            {
                UserInfo = userInfo,
                MarchTargetKind = (int) BelneVo.Flibustiers.Common.Api.MarchTargetKind.UserTargetKind
            };
		}

		public static MarchTargetInfo FromAllianceHallInfo(AllianceHallInfoCropped hallInfo)
		{
			return new MarchTargetInfo
			{
				AllianceHallInfo = hallInfo,
				MarchTargetKind = (int) BelneVo.Flibustiers.Common.Api.MarchTargetKind.AllianceHallTargetKind
			};
		}

        public static MarchTargetInfo FromNpcCitadelInfo(NpcCitadelInfoCropped npcCitadelInfo)
        {
            return new MarchTargetInfo()
            {
                NpcCitadelInfo = npcCitadelInfo,
                MarchTargetKind = (int)BelneVo.Flibustiers.Common.Api.MarchTargetKind.NpcCitadelTargetKind
            };
        }
	}
}
