/*
 * Asks for a slice of one ladder league's standings. The ladder id and league type are always
 * sent, while the start offset and limit are written only once they have been assigned.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LadderParticipantsRangeRequest : IExtensible
    {
        private IExtension extensionData;
        private int? startOffset;
        private int? limit;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LadderParticipantsRangeRequest()
        {
            // League1 is the value sent if the sender never sets LeagueType. Because protobuf-net
            // runs this constructor before reading, League1 is also what a reader keeps when field
            // 5 is absent.
            LeagueType = LeagueType.League1;
        }

        [ProtoMember(1)]
        public int StartOffset
        {
            get { return startOffset.GetValueOrDefault(); }
            set { startOffset = value; }
        }

        public bool ShouldSerializeStartOffset()
        {
            return startOffset.HasValue;
        }

        public void ResetStartOffset()
        {
            startOffset = null;
        }

        /// <summary>
        /// Reads 0 when unset. Assign 0 to send an explicit zero limit, or call ResetLimit to stop
        /// sending field 2 at all.
        /// </summary>
        [ProtoMember(2)]
        public int Limit
        {
            get { return limit.GetValueOrDefault(); }
            set { limit = value; }
        }

        public bool ShouldSerializeLimit()
        {
            return limit.HasValue;
        }

        public void ResetLimit()
        {
            limit = null;
        }

        [ProtoMember(4, IsRequired = true)]
        public LadderId LadderId { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public LeagueType LeagueType { get; set; }
    }
}
