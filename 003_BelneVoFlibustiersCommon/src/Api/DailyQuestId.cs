/*
 * Names a daily quest.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class DailyQuestId : IExtensible
    {
        /// <summary>
        /// Parameterless constructor for the serializer, which then fills Id from field 1.
        /// </summary>
        public DailyQuestId()
        {
        }

        /// <summary>
        /// Convenience constructor that does not check id for null or empty.
        /// </summary>
        public DailyQuestId(string id)
        {
            Id = id;
        }

        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
