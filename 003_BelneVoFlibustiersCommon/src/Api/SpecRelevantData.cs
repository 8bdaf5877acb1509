/*
 * Defines the value-typed keys of the ranking system. A ladder descriptor pairs a goal kind with a
 * participant kind, a LadderId numbers one ladder under a descriptor, a league descriptor adds a
 * league type, and a LadderLeagueId numbers one league inside one ladder. Each key overrides
 * Equals and GetHashCode over the same fields, so it can serve as a dictionary key. Each also has
 * two string forms: GetPersistenceId, built from the enums' numeric values, and GetShortDesc,
 * built from enum names for human reading. LadderLeagueId.GetLadderId maps a league back to the
 * ladder that holds it.
 */
using System;

using ProtoBuf;

using BelneVo.Shared.Utils;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LadderDescriptorId : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public LadderGoalKind GoalKind { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LadderParticipantKind ParticipantKind { get; set; }

        public LadderDescriptorId(LadderGoalKind goalKind, LadderParticipantKind participantKind)
        {
            GoalKind = goalKind;
            ParticipantKind = participantKind;
        }

        /// <summary>
        /// Used by protobuf-net and by object initializers. It defaults ParticipantKind to
        /// alliance, while GoalKind keeps the enum's zero value; a deserialized message that
        /// carries both required tags overwrites these defaults.
        /// </summary>
        public LadderDescriptorId()
        {
            ParticipantKind = LadderParticipantKind.AllianceParticipantKind;
        }

        protected bool Equals(LadderDescriptorId other)
        {
            return GoalKind == other.GoalKind && ParticipantKind == other.ParticipantKind;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((LadderDescriptorId)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example with numeric values GoalKind 2 and ParticipantKind 3: 2 * 397 = 794, and
                // 794 ^ 3 = 793.
                return ((int)GoalKind * 397) ^ (int)ParticipantKind;
            }
        }

        public override string ToString()
        {
            return string.Format("GoalKind: {0}, ParticipantKind: {1}", GoalKind, ParticipantKind);
        }

        public string GetPersistenceId()
        {
            // Built from numeric enum values, e.g. "G_2,_P_3". Renaming an enum member leaves the
            // id unchanged, but renumbering a member changes every id built with it.
            return string.Format("G_{0},_P_{1}", (int)GoalKind, (int)ParticipantKind);
        }

        public string GetShortDesc()
        {
            // Uses enum names and strips the "ParticipantKind" suffix, so AllianceParticipantKind
            // prints as "Alliance".
            return string.Format("G_{0},_P_{1}", GoalKind, ParticipantKind.ToString().Replace("ParticipantKind", string.Empty));
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class LadderId : IScopeLevel, IExtensible
    {
        private IExtension extensionData;

        protected bool Equals(LadderId other)
        {
            // The descriptor is compared by value through LadderDescriptorId.Equals, so separate
            // descriptor instances with the same kinds still match.
            return Equals(DescriptorId, other.DescriptorId) && Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((LadderId)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null descriptor contributes 0; Id is XORed in directly.
                return ((DescriptorId != null ? DescriptorId.GetHashCode() : 0) * 397) ^ Id;
            }
        }

        public override string ToString()
        {
            return string.Format("DescriptorId: {0}, Id: {1}", DescriptorId, Id);
        }

        public string GetPersistenceId()
        {
            // Nests the descriptor's id; descriptor "G_2,_P_3" with Id 5 gives "D_G_2,_P_3,_Id_5".
            // DescriptorId must be non-null.
            return string.Format("D_{0},_Id_{1}", DescriptorId.GetPersistenceId(), Id);
        }

        public string GetShortDesc()
        {
            // Nests the descriptor's readable form in quotes, e.g. "D_'G_<goal>,_P_Alliance',_#5".
            return string.Format("D_'{0}',_#{1}", DescriptorId.GetShortDesc(), Id);
        }

        [ProtoMember(1, IsRequired = true)]
        public LadderDescriptorId DescriptorId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Id { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class LadderLeagueDescriptorId : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Defaults LeagueType to League1 and ParticipantKind to alliance; GoalKind keeps the
        /// enum's zero value.
        /// </summary>
        public LadderLeagueDescriptorId()
        {
            LeagueType = LeagueType.League1;
            ParticipantKind = LadderParticipantKind.AllianceParticipantKind;
        }

        protected bool Equals(LadderLeagueDescriptorId other)
        {
            return LeagueType == other.LeagueType && GoalKind == other.GoalKind && ParticipantKind == other.ParticipantKind;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((LadderLeagueDescriptorId)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds all three fields. With numeric values 1, 2 and 3: 1 * 397 = 397, 397 ^ 2 =
                // 399, 399 * 397 = 158403, and 158403 ^ 3 = 158400.
                return (((int)LeagueType * 397) ^ (int)GoalKind) * 397 ^ (int)ParticipantKind;
            }
        }

        public override string ToString()
        {
            return string.Format("LeagueType: {0}, GoalKind: {1}, ParticipantKind: {2}", LeagueType, GoalKind, ParticipantKind);
        }

        public string GetPersistenceId()
        {
            // Numeric values 1, 2 and 3 give "L_1,_G_2,_P_3".
            return string.Format("L_{0},_G_{1},_P_{2}", (int)LeagueType, (int)GoalKind, (int)ParticipantKind);
        }

        public string GetShortDesc()
        {
            // Strips the prefixes and suffixes from the names, so League1 shows as "1" and
            // AllianceParticipantKind as "Alliance".
            return string.Format(
                "L_{0},_G_{1},_P_{2}",
                LeagueType.ToString().Replace("League", string.Empty),
                GoalKind,
                ParticipantKind.ToString().Replace("ParticipantKind", string.Empty));
        }

        [ProtoMember(1, IsRequired = true)]
        public LeagueType LeagueType { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LadderGoalKind GoalKind { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public LadderParticipantKind ParticipantKind { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class LadderLeagueId : IExtensible
    {
        private IExtension extensionData;

        protected bool Equals(LadderLeagueId other)
        {
            // LadderId here is the plain ladder number, not a LadderId object, so it is compared
            // as an int together with Id; the descriptor is compared by value.
            return Equals(DescriptorId, other.DescriptorId) && LadderId == other.LadderId && Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((LadderLeagueId)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Same folding scheme as the descriptor hash, with a null descriptor contributing
                // 0.
                return (((DescriptorId != null ? DescriptorId.GetHashCode() : 0) * 397) ^ LadderId) * 397 ^ Id;
            }
        }

        public override string ToString()
        {
            return string.Format("DescriptorId: {0}, LadderId: {1}, Id: {2}", DescriptorId, LadderId, Id);
        }

        public string GetPersistenceId()
        {
            // Descriptor "L_1,_G_2,_P_3", ladder 5 and league 7 give "D_L_1,_G_2,_P_3,_L_5,_Id_7".
            return string.Format("D_{0},_L_{1},_Id_{2}", DescriptorId.GetPersistenceId(), LadderId, Id);
        }

        /// <summary>
        /// Drops LeagueType and builds a new LadderDescriptorId from this league's goal and
        /// participant kinds. The result shares no object with this league and equals any LadderId
        /// with the same kinds and number. DescriptorId must be non-null.
        /// </summary>
        public LadderId GetLadderId()
        {
            return new LadderId
                   {
                       DescriptorId = new LadderDescriptorId
                                      {
                                          GoalKind = DescriptorId.GoalKind, ParticipantKind = DescriptorId.ParticipantKind
                                      },
                       Id = LadderId
                   };
        }

        public string GetShortDesc()
        {
            return string.Format("D_'{0}',_LID_{1},_#{2}", DescriptorId.GetShortDesc(), LadderId, Id);
        }

        [ProtoMember(1, IsRequired = true)]
        public LadderLeagueDescriptorId DescriptorId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int LadderId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int Id { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
