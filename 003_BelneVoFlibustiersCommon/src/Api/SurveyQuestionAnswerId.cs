/*
 * Wraps an answer id in a required one-field message; only the C# type separates it from the
 * survey and question id wrappers on the wire.
 */
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SurveyQuestionAnswerId : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public uint Id { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
