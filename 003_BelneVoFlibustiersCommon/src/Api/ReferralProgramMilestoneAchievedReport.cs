using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ReferralProgramMilestoneAchievedReport : IExtensible
    {
        /// <summary>
        /// The milestone reached: how many referral programs are completed and what it gave.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ReferralReward AcquiredReward { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
