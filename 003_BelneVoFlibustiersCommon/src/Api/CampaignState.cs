/*
 * The player's campaign: the current chapter and the chapters already claimed.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CampaignState : IExtensible
    {
        /// <summary>
        /// Optional: a null chapter is not written and reads back as null.
        /// </summary>
        [ProtoMember(1)]
        public ChapterState CurrentChapter { get; set; }

        /// <summary>
        /// Starts empty, so a player with no claimed chapters gets an empty list, not null.
        /// </summary>
        [ProtoMember(2)]
        public List<ChapterState> ClaimedChapters { get; set; } = new List<ChapterState>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
