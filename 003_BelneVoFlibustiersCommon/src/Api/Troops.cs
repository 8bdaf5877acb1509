/*
 * Represents a number of units of one combat unit type, and converts it into a signed delta.
 * ToDelta turns a held amount into a positive delta, and Invert flips the sign so that one change
 * can be both applied and reversed. Troop compares by unit type and amount.
 */
using System;
using ProtoBuf;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class Troop : IExtensible
    {
        private IExtension __pbn__extensionData;

        public Troop()
        {
        }

        /// <summary>
        /// Rejects a null type with ArgumentException. The parameterless constructor exists for
        /// deserialization and does not check anything.
        /// </summary>
        public Troop(CombatUnitType combatUnitType, ulong amount)
        {
            if (combatUnitType == null)
            {
                throw new ArgumentException("combatUnitType should be not null");
            }
            CombatUnitType = combatUnitType;
            Amount = amount;
        }

        [ProtoMember(1, IsRequired = true)]
        public CombatUnitType CombatUnitType { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Amount { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// The amount becomes a signed delta. For example, 50 units give Delta 50, and Invert on
        /// that delta gives −50.
        /// </summary>
        public TroopDelta ToDelta() => new TroopDelta
        {
            CombatUnitType = CombatUnitType,
            Delta = (long)Amount
        };

        /// <summary>
        /// Relies on CombatUnitType's own Equals for the type comparison.
        /// </summary>
        public bool Equals(Troop troop) => troop != null && troop.CombatUnitType.Equals(CombatUnitType) && troop.Amount == Amount;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Null or a non-Troop object gives false. Anything else goes to the typed overload.
            return obj is Troop && Equals((Troop)obj);
        }

        public override int GetHashCode() => unchecked(((CombatUnitType != null ? CombatUnitType.GetHashCode() : 0) * 397) ^ Amount.GetHashCode());

        public string GetDescription() => $"{Amount} troops of type {CombatUnitType}";
    }

    [ProtoContract]
    public class TroopDelta : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1, IsRequired = true)]
        public CombatUnitType CombatUnitType { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long Delta { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Returns a new object and leaves this one unchanged. The CombatUnitType reference is
        /// shared with the result, not copied.
        /// </summary>
        public TroopDelta Invert() => new TroopDelta
        {
            CombatUnitType = CombatUnitType,
            Delta = -Delta
        };
    }
}
