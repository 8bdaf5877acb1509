/*
 * Keeps boost values on the client and applies incoming boost lists through the base class's
 * AddInternal. Listeners are told which boost kinds changed. ApplyChange applies a list and then
 * notifies, while SetState applies a snapshot without notifying anyone. A notification carries the
 * current value of each changed kind, read back with GetCurrentValue after all items are applied,
 * rather than the incoming values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientBoostsBag : BoostsBagBase, ISimpleBoostsBag
    {
        private readonly Lifetime _lifetime;
        private readonly List<Action<SimpleBoostsList>> _listeners = new List<Action<SimpleBoostsList>>();

        public ClientBoostsBag(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }

        protected override IGameDataStorage GameDataStorage
        {
            get { return Game.Data; }
        }

        protected override bool ApplyHeroBoosts
        {
            // Hero boosts count only while the hero is not on a march.
            get { return Game.State.Hero.InMarch == false; }
        }

        public void ApplyChange(ExtendedBoostList items)
        {
            ExtendedBoostList boosts = ApplyBoostListInternal(items);
            FireChanged(boosts);
        }

        /// <summary>
        /// Returns only the entries that AddInternal reports as changed. An input that alters
        /// nothing gives an empty list, and FireChanged then sends nothing.
        /// </summary>
        private ExtendedBoostList ApplyBoostListInternal(ExtendedBoostList items)
        {
            ExtendedBoostList result = new ExtendedBoostList();
            foreach (BoostValueWithProvider boost in items.Boosts)
            {
                bool changed;
                BoostValueWithProvider changedBoost = AddInternal(boost.BoostWithProvider, boost.Value, out changed);
                if (changed)
                {
                    result.Boosts.Add(changedBoost);
                }
            }

            return result;
        }

        private void FireChanged(ExtendedBoostList boosts)
        {
            if (boosts.Boosts.Count == 0) return;

            // Kinds are made distinct, so two changed boosts of the same kind from different
            // providers produce a single entry for that kind.
            IEnumerable<BoostKind> changedKinds = boosts.Boosts.Select(x => x.BoostWithProvider.BoostKind).Distinct();
            SimpleBoostsList toFire = new SimpleBoostsList()
            {
                Boosts = changedKinds.Select(x => new SimpleBoostValue() { Value = GetCurrentValue(x), Kind = x }).ToList()
            };

            foreach (Action<SimpleBoostsList> listener in _listeners)
            {
                Action<SimpleBoostsList> capturedListener = listener;
                // Each listener is called inside its own Catch.Error wrapper, with this message
                // format for the report.
                Catch.Error(() => { capturedListener(toFire); }, "Exception while firing event in ClientBoostsBag->FireChanged: {0}");
            }
        }

        public void ListenBoostChange(Lifetime lifetime, Action<SimpleBoostsList> action)
        {
            // The listener is registered under the intersection of the bag's own lifetime and the
            // caller's, so its registration is bounded by both.
            Lifetime intersection = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            LifetimeUtls.Add(_listeners, intersection, action);
        }

        public void SetState(ExtendedBoostList snapshot)
        {
            ApplyBoostListInternal(snapshot);
        }
    }
}
