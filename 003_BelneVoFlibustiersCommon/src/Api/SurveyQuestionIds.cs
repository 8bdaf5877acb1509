/*
 * Carries a batch of question ids; each element is written as a nested message under repeated tag
 * 1, and an empty list writes no bytes at all.
 */
using System.Collections.Generic;
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyQuestionIds : IExtensible
    {
        [ProtoMember(1)]
        public List<SurveyQuestionId> QuestionIds { get; set; } = new List<SurveyQuestionId>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
