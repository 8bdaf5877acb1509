/*
 * A flat statistics row that pairs one survey, one question and one answer, each with its id plus
 * En and Ru text, with a Votes count. Every field is required and so is always written.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyStatSubmitedAnswersCount : IExtensible
    {
        /// <summary>
        /// Numbering starts at tag 2 because tag 1 is not used by this class; a new field must
        /// avoid every number already taken here.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public uint SurveyId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string SurveyDescriptionEn { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public string SurveyDescriptionRu { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public uint QuestionId { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public string QuestionDescriptionEn { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public string QuestionDescriptionRu { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public uint AnswerId { get; set; }

        [ProtoMember(9, IsRequired = true)]
        public string AnswerDescriptionEn { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public string AnswerDescriptionRu { get; set; }

        /// <summary>
        /// Unsigned, so the count cannot go below zero.
        /// </summary>
        [ProtoMember(11, IsRequired = true)]
        public uint Votes { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
