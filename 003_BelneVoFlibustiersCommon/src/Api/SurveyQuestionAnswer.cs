/*
 * Describe a survey answer option in two forms: one with DescriptionEn and DescriptionRu fields,
 * and one with a single Description. QuestionId and CommentEnable sit at different tags in each
 * type, so bytes written from one type do not parse correctly as the other.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyQuestionAnswer : IExtensible
    {
        /// <summary>
        /// Null means Id was never set. The getter then yields 0 and ShouldSerializeId keeps the
        /// field off the wire, while an explicit 0 is still written.
        /// </summary>
        private uint? __pbn__Id;
        [ProtoMember(1)]
        public uint Id
        {
            get { return __pbn__Id ?? default(uint); }
            set { __pbn__Id = value; }
        }
        public bool ShouldSerializeId() { return __pbn__Id != null; }
        public void ResetId() { __pbn__Id = null; }

        [ProtoMember(2, IsRequired = true)]
        public string DescriptionEn { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string DescriptionRu { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public uint QuestionId { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public int CommentEnable { get; set; }
        /// <summary>
        /// Unknown fields read from the wire are kept here and written again when the object is
        /// re-serialized.
        /// </summary>
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [ProtoContract]
    public class SurveyQuestionAnswerEntry : IExtensible
    {
        private uint? __pbn__Id;
        [ProtoMember(1)]
        public uint Id
        {
            get { return __pbn__Id ?? default(uint); }
            set { __pbn__Id = value; }
        }
        public bool ShouldSerializeId() { return __pbn__Id != null; }
        public void ResetId() { __pbn__Id = null; }

        [ProtoMember(2, IsRequired = true)]
        public string Description { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public uint QuestionId { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int CommentEnable { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
