/*
 * Models an army as a list of Troop entries, each a unit type and an amount. ArmyState offers
 * counting, filtering by unit kind and equality. ArmyStateEx adds arithmetic: summing armies into
 * one entry per type, comparing armies by totals, applying signed deltas in place and computing
 * the delta between two armies. The in-place Increase and Decrease helpers remove entries that
 * reach zero and log inconsistencies through CommonLogger instead of throwing. When each list
 * holds one entry per type, applying the delta from Subtract to the subtrahend's list yields the
 * minuend's counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class ArmyState : IExtensible
	{
		private IExtension extensionData;

		public bool IsEmpty()
		{
			// Zero-amount entries, such as those from GetHiddenArmy, still count as empty.
			return !Troops.Any(troop => troop.Amount > 0);
		}

		public bool Equals(ArmyState armyState)
		{
			// This comparison is order-sensitive and relies on Troop's own Equals, so the same
			// troops in another order are unequal. ArmyStateEx.AreEqual compares per-type totals
			// instead.
			return Troops.SequenceEqual(armyState.Troops);
		}

		public override int GetHashCode()
		{
			// Summing the hashes ignores order, so lists that are equal element by element hash
			// the same.
			return Troops.Aggregate(0, (current, troop) => unchecked(current + troop.GetHashCode()));
		}

		public string GetDescription()
		{
			return "[" + string.Join("; ", Troops.Select(x => x.GetDescription()).ToArray()) + "]";
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			return (obj is ArmyState) && Equals((ArmyState) obj);
		}

		public ulong Count
		{
			get
			{
				ulong totalCount = 0;
				foreach (var troop in Troops)
				{
					totalCount += troop.Amount;
				}
				return totalCount;
			}
		}

		public ulong GetUnitCount(CombatUnitKind combatUnitKind)
		{
			// Aggregate with a 0 seed returns 0 when nothing matches, where Aggregate without a
			// seed would throw on an empty sequence.
			return Troops.Where(troop => troop.CombatUnitType.Kind.Equals(combatUnitKind)).Aggregate((ulong) 0, (current, troop) => current + troop.Amount);
		}

		public ulong GetUnitCount(CombatUnitType combatUnitType)
		{
			return Troops.Where(troop => troop.CombatUnitType.Equals(combatUnitType)).Aggregate((ulong) 0, (current, troop) => current + troop.Amount);
		}

		public ulong GetUnitCount(NatureOfUnit natureOfUnit)
		{
			return GetUnitsByNature(natureOfUnit).Aggregate((ulong) 0, (current, troop) => current + troop.Amount);
		}

		public IEnumerable<Troop> GetUnitsByNature(NatureOfUnit natureOfUnit)
		{
			// Splits units three ways by kind. Beast and Spy map to their kinds, and every other
			// nature falls to the default, which takes all remaining kinds, so the three sets
			// cover the army without overlap.
			switch (natureOfUnit)
			{
				case NatureOfUnit.Beast:
					return Troops.Where(troop => troop.CombatUnitType.Kind == CombatUnitKind.Beasts);
				case NatureOfUnit.Spy:
					return Troops.Where(troop => troop.CombatUnitType.Kind == CombatUnitKind.Spies);
				default:
					return Troops.Where(troop => troop.CombatUnitType.Kind != CombatUnitKind.Beasts && troop.CombatUnitType.Kind != CombatUnitKind.Spies);
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1)]
		public List<Troop> Troops { get; set; }

		public ArmyState()
		{
			Troops = new List<Troop>();
		}
	}

	public static class ArmyStateEx
	{
		public static ArmyState Sum(List<Troop> me, List<Troop> other)
		{
			// Wraps both lists so every Sum overload funnels into the dictionary-based one.
			return Sum(new List<List<Troop>>() {me, other});
		}

		public static ArmyState Sum(IEnumerable<ArmyState> me)
		{
			return Sum(me.Select(x => x.Troops));
		}

		public static ArmyState Sum(params ArmyState[] me)
		{
			return Sum(me.Select(x => x.Troops));
		}

		public static ArmyState Sum(this IEnumerable<List<Troop>> troops)
		{
			// Merges entries of the same type across all lists. For example, [A:3, B:1] and [A:2]
			// give A:5 and B:1. The result order follows Dictionary enumeration, so compare
			// results with AreEqual rather than Equals.
			var amountByType = new Dictionary<CombatUnitType, ulong>();
			foreach (var troop in troops.SelectMany(x => x))
			{
				if (!amountByType.ContainsKey(troop.CombatUnitType))
				{
					amountByType[troop.CombatUnitType] = troop.Amount;
				}
				else
				{
					amountByType[troop.CombatUnitType] += troop.Amount;
				}
			}
			return new ArmyState
			{
				Troops = amountByType.Select(x => new Troop(x.Key, x.Value)).ToList()
			};
		}

        /// <summary>
        /// Compares two troop lists as multisets. Totals are built per type from the first list,
        /// and each entry of the second is subtracted. A missing type or a larger amount fails
        /// early. For example, [A:2, A:1] against [A:3] is equal, while against [A:4] it returns
        /// false at A.
        /// </summary>
        public static bool AreEqual(IEnumerable<Troop> first, IEnumerable<Troop> second)
		{
			var totalByType = new Dictionary<CombatUnitType, ulong>();
			foreach (var troop in first)
			{
				ulong totalSoFar;
				// TryGetValue leaves totalSoFar at 0 for a new type, so the next line both inserts and
				// accumulates.
				totalByType.TryGetValue(troop.CombatUnitType, out totalSoFar);
				totalByType[troop.CombatUnitType] = totalSoFar + troop.Amount;
			}
			foreach (var troop in second)
			{
				if (!totalByType.ContainsKey(troop.CombatUnitType) || totalByType[troop.CombatUnitType] < troop.Amount)
				{
					return false;
				}
				totalByType[troop.CombatUnitType] -= troop.Amount;
			}
			// Any remainder means the first list had more units. Zero-amount entries that appear
			// only in the first list still pass, since their total is 0.
			return totalByType.All(x => x.Value == 0);
		}

		public static ArmyState GetHiddenArmy(int count)
		{
			return new ArmyState
			{
				Troops = Enumerable.Range(0, count).Select(x => new Troop(new CombatUnitType{Kind = CombatUnitKind.UnknownType}, 0)).ToList()
			};
		}

		public static ArmyState GetEmptyArmy()
		{
			return new ArmyState
			{
				Troops = new List<Troop>()
			};
		}

		public static void ApplyDelta(List<Troop> troops, List<TroopDelta> delta)
		{
			foreach (var d in delta)
			{
				ApplyDelta(troops, d);
			}
		}

		public static void ApplyDelta(List<Troop> troops, ArmyDelta delta)
		{
			ApplyDelta(troops, delta.Troops);
		}

		public static void ApplyDelta(List<Troop> troops, TroopDelta delta)
		{
			// Zero deltas are skipped, so Increase never reaches its zero-amount log.
			if (delta.Delta == 0)
			{
				return;
			}
			if (delta.Delta > 0)
			{
				Increase(troops, delta.CombatUnitType, (ulong) delta.Delta);
			}
			else
			{
				// A negative delta is turned into a positive amount for Decrease.
				Decrease(troops, delta.CombatUnitType, (ulong) Math.Abs(delta.Delta));
			}
		}

		public static void Decrease(List<Troop> troops, CombatUnitType combatUnit, ulong amount, string infoContext = null)
		{
			var troop = troops.FirstOrDefault(t => Equals(t.CombatUnitType, combatUnit));
			// Normal case: the amount is subtracted and the entry is removed when it reaches zero,
			// so no zero entry is left behind.
			if (troop != null && troop.Amount >= amount)
			{
				troop.Amount -= amount;
				if(troop.Amount == 0)
				{
					troops.Remove(troop);
				}
			}
			else
			{
				// On a missing type or an amount too small, the whole entry is dropped and the
				// call is logged. For example, holding A:2 and decreasing by 5 leaves no A. When
				// no entry matched, Remove(null) finds nothing and changes nothing.
				troops.Remove(troop);
				var infoContextOrEmpty = infoContext ?? string.Empty;
				CommonLogger.Instance.Error(string.Format("Inconsistent army state after Decrease; State before: {0}, decreased by: {1} of type {2}, infoContext: '{3}' : StackTrace: {4}", troop?.GetDescription() ?? "null", amount, combatUnit, infoContextOrEmpty, Environment.StackTrace));
			}
		}

		public static void Increase(List<Troop> troops, CombatUnitType combatUnit, ulong amount)
		{
			var troop = troops.FirstOrDefault(t => Equals(t.CombatUnitType, combatUnit));
			if (troop != null)
			{
				troop.Amount += amount;
			}
			else
			{
				// A missing type is added only with a nonzero amount. A zero amount for a missing
				// type is logged, while a zero for an existing type changes nothing.
				if (amount != 0)
				{
					troops.Add(new Troop(combatUnit, amount));
				}
				else
				{
					CommonLogger.Instance.Error(string.Format("Increase army state but ZERO: {0}", Environment.StackTrace));
				}
			}
		}

		public static void Decrease(List<Troop> troops, ArmyState par, string infoContext = null)
		{
			foreach (var troop in par.Troops)
			{
				Decrease(troops, troop.CombatUnitType, troop.Amount, infoContext);
			}
		}

		public static void Increase(List<Troop> troops, ArmyState par)
		{
			foreach (var troop in par.Troops)
			{
				// Zero entries are filtered out here so they never trigger Increase's zero-amount
				// log.
				if (troop.Amount != 0)
				{
					Increase(troops, troop.CombatUnitType, troop.Amount);
				}
			}
		}

		public static ArmyDelta Subtract(ArmyState minuend, ArmyState subtrahend)
		{
			return Subtract(minuend.Troops, subtrahend.Troops);
		}

		public static ArmyDelta Subtract(List<Troop> minuend, List<Troop> subtrahend)
		{
			var res = new ArmyDelta
			{
				Troops = new List<TroopDelta>()
			};
			// Takes the union of types from both sides, so types found only in the subtrahend
			// yield negative deltas. Only the first entry of each type is read, so each list must
			// hold one entry per type. For example, [A:5] minus [A:2, B:1] gives A:+3 and B:-1.
			foreach (var troopType in minuend.Select(x => x.CombatUnitType).Concat(subtrahend.Select(x => x.CombatUnitType)).Distinct())
			{
				// Amounts are cast to long before subtracting so the difference can go negative.
				var first = (long) (minuend.FirstOrDefault(x => x.CombatUnitType.Equals(troopType))?.Amount ?? 0);
				var second = (long) (subtrahend.FirstOrDefault(x => x.CombatUnitType.Equals(troopType))?.Amount ?? 0);
				if (first - second != 0)
				{
					res.Troops.Add(new TroopDelta
					{
						CombatUnitType = troopType,
						Delta = first - second
					});
				}
			}
			return res;
		}

		public static ArmyDelta ToInvertedDelta(ArmyState state)
		{
			var res = new ArmyDelta();
			// Every troop becomes a negative delta, so applying the result to the same army
			// removes it entirely.
			res.Troops.AddRange(state.Troops.Select(troop => new TroopDelta
			{
				Delta = -(long)troop.Amount,
				CombatUnitType = troop.CombatUnitType
			}));
			return res;
		}

		public static ArmyState ToAbsState(ArmyDelta delta)
		{
			var res = new ArmyState();
			foreach (var troopDelta in delta.Troops)
			{
				// Signs are discarded: A:-3 and A:+3 both become A:3.
				res.Troops.Add(new Troop(troopDelta.CombatUnitType, (ulong)Math.Abs(troopDelta.Delta)));
			}
			return res;
		}

		public static ArmyState GetSpiesOnly(this ArmyState state)
		{
			return new ArmyState{Troops = state.Troops.Where(x => x.CombatUnitType.Kind == CombatUnitKind.Spies).ToList()};
		}

		public static ArmyState GetNonSpiesOnly(this ArmyState state)
		{
			return new ArmyState { Troops = state.Troops.Where(x => x.CombatUnitType.Kind != CombatUnitKind.Spies).ToList() };
		}

		public static ArmyState GetBeastsOnly(this ArmyState state)
		{
			return new ArmyState { Troops = state.Troops.Where(x => x.CombatUnitType.Kind == CombatUnitKind.Beasts).ToList() };
		}

		public static ArmyState GetWarriorsOnly(this ArmyState state)
		{
			return new ArmyState { Troops = state.Troops.Where(x => x.CombatUnitType.Kind != CombatUnitKind.Beasts && x.CombatUnitType.Kind != CombatUnitKind.Spies).ToList() };
		}

		public static bool HasSpies(this ArmyState state)
		{
			return state.Troops.Any(x => x.CombatUnitType.Kind == CombatUnitKind.Spies);
		}

		public static bool HasWarriors(this ArmyState state)
		{
			// Beasts count here too, since only spies are excluded.
			return state.Troops.Any(x => x.CombatUnitType.Kind != CombatUnitKind.Spies);
		}

		public static bool HasBeasts(this ArmyState state)
		{
			return state.Troops.Any(x => x.CombatUnitType.Kind == CombatUnitKind.Beasts);
		}

		public static ulong GetRawTroopsUpkeep(this ArmyState state, IGameDataStorage gd)
		{
			// Multiplies each troop's per-unit upkeep from game data by its amount and sums the
			// results from 0.
			return state.Troops.Aggregate(0ul, (res, troop) => res + gd.GetDescriptorForCombatUnit(troop.CombatUnitType).Upkeep*troop.Amount);
		}

		/// <summary>
		/// True when there is no army or none of its troops has a unit in it.
		/// </summary>
		public static bool IsEmptyArmy(this ArmyState state)
		{
			return state == null || state.Troops.All(x => x.Amount == 0);
		}

		/// <summary>
		/// True when the loss delta holds no unit of any troop.
		/// </summary>
		public static bool WithoutLooses(this ArmyDelta delta)
		{
			return delta == null || delta.Troops.All(x => x.Delta == 0);
		}
	}
}
