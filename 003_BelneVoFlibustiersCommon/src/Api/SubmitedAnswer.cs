/*
 * Records one user's chosen answer to a survey question as a protobuf message, keyed by user,
 * survey, question and answer ids, with an optional free-text comment. The ids are plain scalars
 * here, not the wrapper message types used elsewhere.
 */
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SubmitedAnswer : IExtensible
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
        public long UserId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public uint SurveyId { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public uint QuestionId { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public uint AnswerId { get; set; }

        /// <summary>
        /// The getter returns an empty string when no comment was set or null was assigned, so
        /// readers never see null. ShouldSerializeComment writes the field only after a non-null
        /// value has been assigned.
        /// </summary>
        private string __pbn__Comment;
        [global::System.ComponentModel.DefaultValueAttribute("")]
        [ProtoMember(6)]
        public string Comment
        {
            get { return __pbn__Comment ?? ""; }
            set { __pbn__Comment = value; }
        }
        public bool ShouldSerializeComment() { return __pbn__Comment != null; }
        public void ResetComment() { __pbn__Comment = null; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
