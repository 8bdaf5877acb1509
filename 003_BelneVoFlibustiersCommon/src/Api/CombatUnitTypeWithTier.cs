/*
 * Identifies a combat unit by kind and tier and gives it value equality, so two instances with the
 * same kind and tier compare equal and hash alike. ConvertFromType and ConvertFromString build
 * instances from a CombatUnitType or from text.
 */
using ProtoBuf;
using BelneVo.Flibustiers.Common.Utils;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CombatUnitTypeWithTier : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public CombatUnitKind Kind { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Tier { get; set; }

        /// <summary>
        /// Sets Kind explicitly, so a new instance starts as Beasts with tier 0.
        /// </summary>
        public CombatUnitTypeWithTier()
        {
            Kind = CombatUnitKind.Beasts;
        }

        public static CombatUnitTypeWithTier ConvertFromType(CombatUnitType combatUnitType)
        {
            return new CombatUnitTypeWithTier {Kind = combatUnitType.Kind, Tier = combatUnitType.GetTier()};
        }

        public static CombatUnitTypeWithTier ConvertFromString(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;

            // Everything before the first digit is the kind name and the rest is the tier text:
            // "Beasts3" splits into "Beasts" and "3", while "Beasts" with no digits leaves the
            // tier text empty.
            var i = 0;
            while (i < str.Length && !char.IsDigit(str[i])) i++;

            var kind = EnumUtils.ToEnum(str.Substring(0, i), CombatUnitKind.UnknownType);
            int tier;
            // The return value is ignored; if the tier text is empty or not a number, TryParse
            // sets tier to 0.
            int.TryParse(str.Substring(i), out tier);

            return new CombatUnitTypeWithTier {Kind = kind, Tier = tier};
        }

        protected bool Equals(CombatUnitTypeWithTier other)
        {
            return Kind == other.Kind && Tier == other.Tier;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type check, so an instance never equals one of a derived type.
            if (obj.GetType() != GetType())
                return false;
            return Equals((CombatUnitTypeWithTier) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked keeps the multiply wrapping even in a checked build. A kind whose
                // value is 2 with tier 3 hashes to 794 ^ 3 = 793.
                return ((int) Kind*397) ^ Tier;
            }
        }
    }
}
