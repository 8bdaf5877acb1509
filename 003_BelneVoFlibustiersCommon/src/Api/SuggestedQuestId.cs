/*
 * Keeps a suggested quest id in compressed int form on the wire. PrefixBasedIdUtils converts the
 * string id to that int and back under the SuggestedQuest kind, so GenerateId and GetGDId are each
 * other's inverse.
 */
using ProtoBuf;
using BelneVo.Flibustiers.Common.Utils;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SuggestedQuestId : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public string GetGDId() => PrefixBasedIdUtils.DecompressPrefixBasedId(Id, kind: PrefixBasedIdKind.SuggestedQuest);

        public static SuggestedQuestId GenerateId(string suggestedQuestId)
        {
            // Conversion must succeed, and Id takes the value the out parameter
            // receives.
            if (!PrefixBasedIdUtils.TryCompressPrefixBasedId(suggestedQuestId, kind: PrefixBasedIdKind.SuggestedQuest, out var compressedId))
                throw new System.ArgumentException("Not a valid suggested quest id.", nameof(suggestedQuestId));
            return new SuggestedQuestId
            {
                Id = compressedId
            };
        }
    }
}
