/*
 * Describes a satellite: its id, owner, owning alliance, siege data, current event and the next
 * event value. The extension class maps it to CompressedSatelliteData and back, and a null input
 * gives a null result in both directions. Compress passes SiegeData through
 * OurSerializer.DeepClone and assigns the other members directly. Decompress builds a
 * SatelliteData from SatelliteId, SiegeData, Owner and OwnerAllianceId.
 */
using ProtoBuf;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SatelliteData : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public SatelliteData()
        {
        }

        [ProtoMember(1, IsRequired = true)]
        public int SatelliteId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public UserId Owner { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public SatelliteSiegeData SiegeData { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public CurrentSatelliteEventData CurrentEvent { get; set; }

        /// <summary>
        /// NextSatelliteEvent is a 64-bit integer on the wire; the code gives it no unit.
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        public System.Int64 NextSatelliteEvent { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public AllianceId OwnerAllianceId { get; set; }
    }

    public static class SatelliteDataEx
    {
        public static CompressedSatelliteData Compress(this SatelliteData self)
        {
            // A null check comes first, so calling this on a null reference returns null rather
            // than throwing.
            if (self == null)
            {
                return null;
            }

            return new CompressedSatelliteData
                       {Owner = self.Owner, SatelliteId = self.SatelliteId, SiegeData = OurSerializer.DeepClone(self.SiegeData), OwnerAllianceId = self.OwnerAllianceId };
        }

        public static SatelliteData Decompress(this CompressedSatelliteData self)
        {
            if (self == null)
            {
                return null;
            }
            // Here SiegeData is assigned without going through DeepClone.
            return new SatelliteData
                       {SatelliteId = self.SatelliteId,SiegeData = self.SiegeData, Owner = self.Owner, OwnerAllianceId = self.OwnerAllianceId};
        }
    }
}
