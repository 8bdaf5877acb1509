/*
 * Group row for boost values. It sums a set of per-provider boosts, plus an optional comparison
 * set, into one total shown by the base item, and exposes the individual entries as a bindable
 * list. IsOpen tracks whether the list is expanded. SetupBoostWithProvider initialises each new
 * list element with its own value and compare value, looked up by provider.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class BoostWithProviderGroupItem : BoostWithProviderItem
    {
        private IEnumerable<BoostValueWithProvider> _boosters;
        private IEnumerable<BoostValueWithProvider> _compareBoosters;
        private bool _isOpen;

        [Bindable]
        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                // Raises the change event only when the value actually changes.
                if (_isOpen != value)
                {
                    _isOpen = value;
                    RaisePropertyChanged(nameof(IsOpen));
                }
            }
        }

        [Bindable]
        public Collection Boosters
        {
            get
            {
                // With a comparison set, Union lists a provider found in both sets once, and still
                // shows providers that appear only in the comparison set.
                if (null == _compareBoosters)
                    return new Collection(_boosters.Select(boost => boost.BoostWithProvider));
                return new Collection(_boosters.Select(boost => boost.BoostWithProvider)
                    .Union(_compareBoosters.Select(boost => boost.BoostWithProvider)));
            }
        }

        public void Init(BoostKind boostKind, IEnumerable<BoostValueWithProvider> boosts,
            IEnumerable<BoostValueWithProvider> compareBoosts = null)
        {
            _boosters = boosts;
            _compareBoosters = compareBoosts;
            // Set through the field, so no IsOpen change event is raised here.
            _isOpen = false;
            // For example, boosts of 5 and 10 with no comparison set pass 15 as the value and 0 as
            // the compare value.
            Init(boostKind, _boosters.Sum(boost => boost.Value), (_compareBoosters?.Sum(boost => boost.Value) ?? 0));
        }

        public void Init(ProviderKind providerKind, IEnumerable<BoostValueWithProvider> boosters)
        {
            // This overload leaves _compareBoosters and IsOpen as they were.
            _boosters = boosters;
            Init(providerKind);
        }

        public void SetupBoostWithProvider(UnityEngine.GameObject gObj, object data, bool isNew)
        {
            // Elements that are not new are left untouched.
            if (isNew)
            {
                var boostProvider = (BoostWithProvider) data;
                // An entry missing from one set yields null there. For example, a provider found
                // only in the comparison set gets a null value and its compare value.
                var boost = _boosters?.FirstOrDefault(item => item.BoostWithProvider.Equals(boostProvider));
                var compareBoost = _compareBoosters?.FirstOrDefault(item => item.BoostWithProvider.Equals(boostProvider));
                gObj.GetComponent<BoostWithProviderItem>().Init(boostProvider, boost?.Value, compareBoost?.Value);
            }
        }

        public void SwitchState()
        {
            IsOpen = !IsOpen;
        }
    }
}
