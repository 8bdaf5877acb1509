/*
 * Pairs a user and a survey as required nested messages; unlike SubmitedAnswer, the ids travel as
 * embedded messages rather than scalars, so the two encodings are not interchangeable.
 */
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserIdSurveyId : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public SurveyId SurveyId { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
