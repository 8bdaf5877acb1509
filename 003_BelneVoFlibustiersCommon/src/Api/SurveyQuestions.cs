/*
 * Lists SurveyQuestion messages in one contract; an empty list and a missing field encode
 * identically, so receivers cannot tell them apart.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyQuestions : IExtensible
    {
        [ProtoMember(1)]
        public List<SurveyQuestion> Questions { get; set; } = new List<SurveyQuestion>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
