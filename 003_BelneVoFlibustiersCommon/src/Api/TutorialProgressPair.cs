/*
 * Stores one tutorial progress entry as a required key and an optional data value. The data value
 * is held in a nullable backing field, so "never set" can be told apart from 0, and protobuf-net
 * skips the field on the wire while it is unset.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class TutorialProgressPair : IExtensible
    {
        private IExtension __pbn__extensionData;
        private long? __pbn__Data;

        [ProtoMember(1, IsRequired = true)]
        public long Key { get; set; }

        [ProtoMember(2)]
        public long Data
        {
            // An unset value reads as 0, so use ShouldSerializeData to tell it apart from an
            // explicit 0.
            get => __pbn__Data.GetValueOrDefault();
            set => __pbn__Data = value;
        }

        public bool ShouldSerializeData() => __pbn__Data.HasValue;

        public void ResetData() => __pbn__Data = null;

        public TutorialProgressPair()
        {
        }

        /// <summary>
        /// Marks Data as present even when it is 0, so the field is still written out.
        /// </summary>
        public TutorialProgressPair(long key, long data)
        {
            Key = key;
            Data = data;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
