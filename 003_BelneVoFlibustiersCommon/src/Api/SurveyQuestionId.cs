/*
 * Wraps a question id as a one-field message; because the field is required, the id is written
 * even when it is 0, so the encoded message is never empty.
 */
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyQuestionId : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public uint Id { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
