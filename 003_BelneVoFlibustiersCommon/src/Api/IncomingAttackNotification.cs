/*
 * Tells a client that an incoming attack changed: what changed, which attack by MarchId, and
 * optionally that attack's data.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class IncomingAttackNotification : ProtoBuf.IExtensible
    {
        public IncomingAttackNotification()
        {
            // New notifications default to IncomingAttackAppeared. Because tag 1 is required, the
            // action is always written, even when left at this default.
            this.ChangeAction = IncomingAttackChangeAction.IncomingAttackAppeared;
        }


        [ProtoMember(1, IsRequired = true)]
        public IncomingAttackChangeAction ChangeAction { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public MarchId ChangedAttack { get; set; }


        [ProtoMember(3)]
        public IncomingAttackData Data { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
