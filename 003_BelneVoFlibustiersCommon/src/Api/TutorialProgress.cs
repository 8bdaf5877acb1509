/*
 * Reports tutorial state as a required integer plus an optional list of TutorialProgressPair
 * entries. Progress is always written, even at 0, while
 * an empty list adds nothing to the message.
 */
using System.Collections.Generic;
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class TutorialProgress : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public int Progress { get; set; }

        [ProtoMember(2)]
        public List<TutorialProgressPair> TutorialProgressEx { get; set; } = new List<TutorialProgressPair>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
