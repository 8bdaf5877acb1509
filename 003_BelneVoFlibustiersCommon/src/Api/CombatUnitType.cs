/*
 * A unit type: its kind and its game-data name, which ends in the tier number ("Infantry1").
 * Two unit types are equal when kind and name match.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CombatUnitType : IExtensible
    {
        private IExtension __pbn__extensionData;

        public CombatUnitType()
        {
        }

        public CombatUnitType(CombatUnitKind kind, string name)
        {
            Kind = kind;
            Name = name;
        }

        [ProtoMember(1, IsRequired = true)]
        public CombatUnitKind Kind { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// The number the name ends with; 0 when it ends with none.
        /// </summary>
        public int GetTier()
        {
            int tier;
            TryGetTier(out tier);
            return tier;
        }

        public bool TryGetTier(out int tier)
        {
            tier = 0;
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }

            var i = Name.Length;
            while (i > 0 && char.IsDigit(Name[i - 1])) i--;
            return int.TryParse(Name.Substring(i), out tier);
        }

        public bool Equals(CombatUnitType other)
        {
            return !ReferenceEquals(null, other) && Kind == other.Kind && Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CombatUnitType);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((int)Kind * 397) ^ (Name != null ? Name.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
