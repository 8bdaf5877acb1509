/*
 * Gives the survival rate of units for one combination of clash location and player role in
 * battle. UnitSurvivalRatesList carries these entries as a table.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UnitSurvivalRate : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public UnitSurvivalRate() {
            // Sets explicit starting values. protobuf-net only overwrites members that are present
            // on the wire, so a message missing tag 1 or tag 2 keeps these values.
            this.ClashOcurredAt = ClashOccuredAt.ClashNearPlayerCity;
            this.PlayerRole = PlayerRoleInBattle.Offence;
        }

        [ProtoMember(1, IsRequired = true)]
        public ClashOccuredAt ClashOcurredAt { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public PlayerRoleInBattle PlayerRole { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public double SurvivalRate { get; set; }
    }
}
