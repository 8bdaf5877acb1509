/*
 * Wraps a survey id in its own message; its wire form, a single uint at tag 1, matches
 * SurveyQuestionId and SurveyQuestionAnswerId byte for byte.
 */
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyId : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public uint Id { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
