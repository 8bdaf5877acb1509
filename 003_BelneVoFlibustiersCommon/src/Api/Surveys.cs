/*
 * Holds a list of Survey messages under tag 1; because the list is created on construction, a
 * message received with no surveys still yields an empty list, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class Surveys : IExtensible
    {
        [ProtoMember(1)]
        public List<global::BelneVo.Flibustiers.Common.Api.Survey> SurveySet { get; set; } = new List<global::BelneVo.Flibustiers.Common.Api.Survey>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
