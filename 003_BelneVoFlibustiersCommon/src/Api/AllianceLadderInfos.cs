/*
 * Lists an alliance's members who earned ladder points, each with points, user id and short user
 * info. The wrapper sends them together and starts with an empty list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceLadderContributorInfo : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public ulong Points { get; set; }

        /// <summary>
        /// UserId travels alongside UserShortInfo; this class does not check that both refer to the
        /// same user.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public UserShortInfo UserShortInfo { get; set; }
    }

    [ProtoContract]
    public class AllianceLadderContributorsList : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public AllianceLadderContributorsList()
        {
            List = new List<AllianceLadderContributorInfo>();
        }

        [ProtoMember(1)]
        public List<AllianceLadderContributorInfo> List { get; set; }
    }
}
