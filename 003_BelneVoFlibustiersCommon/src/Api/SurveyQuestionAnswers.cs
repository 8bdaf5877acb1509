/*
 * Carries the En/Ru SurveyQuestionAnswer form, not SurveyQuestionAnswerEntry, as a repeated nested
 * field; callers filling it must use that type, since the two are not wire-compatible.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyQuestionAnswers : IExtensible
    {
        [ProtoMember(1)]
        public List<global::BelneVo.Flibustiers.Common.Api.SurveyQuestionAnswer> Answers { get; set; } = new List<global::BelneVo.Flibustiers.Common.Api.SurveyQuestionAnswer>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
