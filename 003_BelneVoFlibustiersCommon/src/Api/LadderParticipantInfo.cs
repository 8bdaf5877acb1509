/*
 * One row of a ladder standing: position, points and gold reward are always sent, while the user
 * and alliance summaries are optional and omitted when null.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LadderParticipantInfo : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int Position { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Points { get; set; }

        /// <summary>
        /// Both summaries may be set at once; nothing here makes them exclusive.
        /// </summary>
        [ProtoMember(3)]
        public UserShortInfo UserShortInfo { get; set; }

        [ProtoMember(4)]
        public AllianceInfoCropped AllianceShortInfo { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public int RewardInGold { get; set; }
    }
}
