/*
 * Tells the client the gacha chest's daily bonus state: when the next bonus is due, the current
 * day number, and whether the chest is free.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GachaChestDataUpdatedNotification : IExtensible
    {
        private IExtension __pbn__extensionData;

        /// <summary>
        /// protobuf-net calls this to store fields it doesn't recognise; createIfMissing asks for
        /// the extension object to be allocated on first use.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// IsRequired makes protobuf-net write all three fields even at their defaults (0 or
        /// false), so the receiver always gets explicit values.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public long NextDailyBonusTicks { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int CurrentDayNumber { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public bool ChestIsFree { get; set; }
    }
}
