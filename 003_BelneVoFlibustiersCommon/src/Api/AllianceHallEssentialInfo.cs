/*
 * Carries a hall's state over the network: a cropped hall info, when its tax last changed, and its
 * state as a raw int. Read-only properties pass values through from Info, and each one returns a
 * default when Info is null. The extension object keeps any unknown protobuf fields, so they
 * survive a round trip.
 */
using ProtoBuf;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceHallEssentialInfo : IAllianceHallDataContainer, IExtensible
    {
        private IExtension extensionData;

        public AllianceHallEssentialInfo()
        {
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceHallInfoCropped Info { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long LastTaxChangeUTCTicks { get; set; }

        /// <summary>
        /// Holds the raw int of an AllianceHallState value. AllianceHallStateEx.GetNextState works
        /// on this same int.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public int AllianceHallKindState { get; set; }

        public AllianceId RullingAlliance
        {
            get
            {
                // Returns null when Info is null, and also when no alliance has captured the hall.
                return Info?.CapturedBy;
            }
        }

        public int CurrentTax
        {
            get
            {
                // Returns 0 when Info is null, as well as when Info reports 0.
                return Info?.CurrentTax ?? 0;
            }
        }

        public AllianceHallId HallId
        {
            get
            {
                return Info?.HallId;
            }
        }

        public int AllianceHallState
        {
            get
            {
                // Returns the same int as AllianceHallKindState. No cast or check is made.
                return AllianceHallKindState;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
