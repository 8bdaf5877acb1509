/*
 * Holds one submitted comment together with the question and answer ids it belongs to; no survey
 * or user id is carried, and its tags start at 3.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyStatComments : IExtensible
    {
        [ProtoMember(3, IsRequired = true)]
        public uint QuestionId { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public uint AnswerId { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public string Comment { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
