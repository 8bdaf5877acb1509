/*
 * Shows the boosts from a battle report, grouped either by boost kind or by provider kind.
 * Boosters merges both sides' non-zero boosts, and the two bindable collections list each kind
 * found in that merge once. The list then calls a Setup method with one kind per item, and only
 * when isNew is true that method fills a BoostWithProviderGroupItem with the matching boosts.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ReportBoostInfo : AReportContent
    {
        #region Bindable Properties

        [Bindable]
        public Binding.Collection BoostKindGroups
        {
            // Distinct makes each kind a single group; for example, three boosts of one kind from
            // different providers yield one entry.
            get { return new Binding.Collection(Boosters.Select(boost => boost.BoostWithProvider.BoostKind).Distinct()); }
        }

        [Bindable]
        public Binding.Collection BoostProviderGroup
        {
            // Holds provider kind values, which SetupGroupedByProvider receives back as its data
            // argument.
            get { return new Binding.Collection(Boosters.Select(boost => boost.BoostWithProvider.ProviderId.ProviderKind).Distinct()); }
        }

        [Bindable]
        public bool HaveBoosters
        {
            get { return Boosters.Any(); }
        }
        #endregion

        private IEnumerable<BoostValueWithProvider> Boosters
        {
            get
            {
                // With no report there is nothing to show, so HaveBoosters is false.
                if (_report == null)
                {
                    return Enumerable.Empty<BoostValueWithProvider>();
                }

                var onlyMe = _report.GetBoosters(is_me: true);
                var otherBoosters = _report.GetBoosters(is_me: false);
                // If this side has no boost data, only the other side's non-zero boosts are
                // returned, or an empty sequence when neither side has any.
                if(onlyMe == null)
                {
                    return otherBoosters == null
                        ? Enumerable.Empty<BoostValueWithProvider>()
                        : otherBoosters.Boosts.Where(boost => boost.Value != 0);
                }

                // When only this side exists its zero-valued boosts are dropped as well; Union also
                // removes duplicate entries.
                return otherBoosters == null
                    ? onlyMe.Boosts.Where(boost => boost.Value != 0)
                    : onlyMe.Boosts.Where(boost => boost.Value != 0).Union(otherBoosters.Boosts.Where(boost => boost.Value != 0));
            }
        }

        public void SetupGroupedByBoostKind(GameObject gObj, object data, bool isNew)
        {
            if (isNew)
            {
                var boostKind = (BoostKind)data;
                // IsMeOrSameClan(true) chooses which side counts as "mine"; the other side is
                // fetched with the opposite flag, so the item receives one list per side.
                var myBoosters = _report.GetBoosters(is_me: _report.IsMeOrSameClan(true));
                var onlyMe = myBoosters == null
                    ? Enumerable.Empty<BoostValueWithProvider>()
                    : myBoosters.Boosts.Where(boost => boost.Value != 0 && boost.BoostWithProvider.BoostKind == boostKind);
                // Unlike onlyMe, this is null rather than empty when that side has no boost data,
                // and it is passed to Init as null.
                var notOnlyMe = _report.GetBoosters(is_me: !_report.IsMeOrSameClan(true)) == null ? null :  _report.GetBoosters(is_me: !_report.IsMeOrSameClan(true)).Boosts.Where(boost => boost.Value != 0 && boost.BoostWithProvider.BoostKind == boostKind);
                var groupedItem = gObj.GetComponent<BoostWithProviderGroupItem>();

                groupedItem.Init(boostKind, onlyMe, notOnlyMe);
            }
        }

        public void SetupGroupedByProvider(GameObject gObj, object data, bool isNew)
        {
            if (isNew)
            {
                var providerKind = (ProviderKind)data;
                var groupedItem = gObj.GetComponent<BoostWithProviderGroupItem>();
                
                // Provider grouping uses only the is_me: true side and keeps zero-valued boosts.
                var myBoosters = _report.GetBoosters(is_me: true);
                groupedItem.Init(providerKind, myBoosters == null
                    ? Enumerable.Empty<BoostValueWithProvider>()
                    : myBoosters.Boosts.Where(boost => boost.BoostWithProvider.ProviderId.ProviderKind == (int)providerKind));
            }
        }
    }
}
