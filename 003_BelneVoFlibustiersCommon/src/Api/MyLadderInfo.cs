/*
 * The caller's own standing in a ladder: position, points and total participant count, all
 * required so zeros are written rather than dropped.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MyLadderInfo : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int MyPosition { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong MyPoints { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int TotalParticipants{ get; set; }
    }
}
