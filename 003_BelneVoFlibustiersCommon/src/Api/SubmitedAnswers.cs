/*
 * Bundles several SubmitedAnswer records in one message; the list starts empty rather than null,
 * and deserialization appends incoming elements to it.
 */
using System.Collections.Generic;
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SubmitedAnswers : IExtensible
    {
        [ProtoMember(1)]
        public List<SubmitedAnswer> Answers { get; set; } = new List<SubmitedAnswer>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

}
