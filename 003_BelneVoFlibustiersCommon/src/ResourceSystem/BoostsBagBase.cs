/*
 * Keeps running totals of boost values per kind, together with the per-provider shares that make
 * up each total, in two parallel pairs of maps: ordinary boosts and hero addons. AddInternal
 * routes a provider's new value to the pair chosen by its provider type and swaps its old share in
 * the total for the new one. The totals stay consistent with the per-provider maps only if every
 * change goes through AddInternal. Readers add both totals, but can leave out hero values for
 * kinds the game data marks as relying on hero presence.
 */
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{

	public abstract  class BoostsBagBase : IExtendedBoostsBag, ISimpleBoostsBag
	{
		protected abstract IGameDataStorage GameDataStorage { get; }
		protected abstract bool ApplyHeroBoosts { get; }

		/// <summary>
		/// Picks the total map and the per-provider map that belong to one provider type; any other
		/// type gives null for both.
		/// </summary>
		private void GetFromContext(BoostTypeByProvider type, out Dictionary<BoostKind, ulong> boostValues, out Dictionary<BoostWithProvider, ulong> boostValuesByProvider)
		{
			switch (type)
			{
				case BoostTypeByProvider.UsualBoost:
					boostValues = CurrentBoosts;
					boostValuesByProvider = BoostsByProvider;
					break;
				case BoostTypeByProvider.HeroAddon:
					boostValues = HeroBoosts;
					boostValuesByProvider = HeroAddonsByProvider;
					break;
				default:
					boostValues = null;
					boostValuesByProvider = null;
					break;
			}
		}

		protected BoostValueWithProvider AddInternal(BoostWithProvider pid, ulong newByProvider, out bool wasChanged)
		{
			GetFromContext(pid.GetBoostProviderType(), out var boostValues, out var boostValuesByProvider);
			boostValuesByProvider.TryGetValue(pid, out var oldProviderShare);
			boostValues.TryGetValue(pid.BoostKind, out var oldTotal);
			// The provider's old share oldProviderShare is already part of oldTotal, so the unsigned subtraction
			// stays non-negative while the maps are in step. For example, a total of 30 with this
			// provider at 10, set to 25, gives 30 - 10 + 25 = 45.
			var newTotal = oldTotal - oldProviderShare + newByProvider;
			wasChanged = newTotal != oldTotal;
			// Zero entries are dropped from both maps, so neither map holds empty keys.
			if (newTotal == 0) boostValues.Remove(pid.BoostKind);
			else boostValues[pid.BoostKind] = newTotal;
			if (newByProvider == 0) boostValuesByProvider.Remove(pid);
			else boostValuesByProvider[pid] = newByProvider;
			// Returns the provider's own new share, not the new total.
			return new BoostValueWithProvider { BoostWithProvider = pid, Value = newByProvider };
		}

		protected BoostValueWithProvider RemoveInternal(BoostWithProvider pid)
		{
			// Setting a share to zero takes it out of the total and deletes the provider's entry.
			return AddInternal(pid, 0, out _);
		}


		public  ulong GetCurrentValue(BoostKind boostKind) => GetCurrentValue(boostKind, ApplyHeroBoosts);

		public  ulong GetCurrentValue(BoostKind boostKind, bool applyHeroBoosts)
		{
			HeroBoosts.TryGetValue(boostKind, out var heroValue);

			CurrentBoosts.TryGetValue(boostKind, out var currentValue);
			// With CurrentBoosts 10 and HeroBoosts 5 the result is 15. It is 10 only when hero
			// boosts are off and the kind relies on hero presence; other kinds still get the hero
			// value.
			if (!applyHeroBoosts && GameDataStorage.CheckIfBoostReliesOnHeroPresence(boostKind))
			{
				return currentValue;
			}
			else
			{
				return currentValue + heroValue;
			}
		}

		public  ExtendedBoostList GetExtendedCurrentBoostSnapshot(bool applyHeroBoosts)
		{
			return new ExtendedBoostList
			{
				Boosts = new List<BoostValueWithProvider>(BoostsByProvider.Concat(HeroAddonsByProvider)
					.Where(x => applyHeroBoosts || !GameDataStorage.CheckIfBoostReliesOnHeroPresence(x.Key.BoostKind) || x.Key.GetBoostProviderType() == BoostTypeByProvider.UsualBoost)
					.Where(x => x.Value != 0)
					.Select(x => new BoostValueWithProvider(x.Key, x.Value)))
			};
		}

		public  List<BoostValueWithProvider> GetCurrentValueEx(BoostKind boostKind, bool applyHeroBoosts)
		{
			return new List<BoostValueWithProvider>(BoostsByProvider.Concat(HeroAddonsByProvider)
				.Where(x => x.Key.BoostKind == boostKind)
				.Where(x => applyHeroBoosts || !GameDataStorage.CheckIfBoostReliesOnHeroPresence(x.Key.BoostKind) || x.Key.GetBoostProviderType() == BoostTypeByProvider.UsualBoost)
				.Select(x => new BoostValueWithProvider(x.Key, x.Value)));
		}

		protected Dictionary<BoostKind, ulong> CurrentBoosts { get; set; } = new Dictionary<BoostKind, ulong>();
		// для случаев, когда ресурсы приходят из сторонних источников: может быть несколько - грейд здания, юнита, скины, события, срц и тд
		protected Dictionary<BoostWithProvider, ulong> BoostsByProvider { get; set; } = new Dictionary<BoostWithProvider, ulong>();
		protected Dictionary<BoostKind, ulong> HeroBoosts { get; set; } = new Dictionary<BoostKind, ulong>();


		protected Dictionary<BoostWithProvider, ulong> HeroAddonsByProvider { get; set; } = new Dictionary<BoostWithProvider, ulong>();

	}

}
