/*
 * Bindable row for one boost. It holds an optional boost kind, provider kind and provider pair,
 * plus a value with an optional compare value, and formats them for display. Every public and
 * protected Init overload funnels into the private Init, which stores both values and rebinds. As
 * a result, each bindable property reads current state after any Init.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Object = UnityEngine.Object;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class BoostWithProviderItem : APropertyBindableBehaviour
    {
        private BoostWithProvider _boostWithProvider;
        private BoostKind? _boostKind;
        private ProviderKind? _providerKind;
        private ulong? _value;
        private ulong? _compareValue;

        [Bindable]
        public string Name => _boostKind.HasValue ? _boostKind.Value.GetLocalizedName() : string.Empty;

        [Bindable]
        public string ProviderName => _providerKind.HasValue ? _providerKind.Value.GetLocalizedName() : string.Empty;

        [Bindable]
        public string ProviderDetailName =>
            _boostWithProvider != null ? _boostWithProvider.ProviderId.GetLocalizedName() : string.Empty;

        /// <summary>
        /// Once a boost kind is set, a missing value is formatted as zero; without a boost kind the
        /// row shows a dash.
        /// </summary>
        [Bindable]
        public string Value => _boostKind.HasValue ? (_value ?? 0).GetSignStringValue(_boostKind.Value) : "-";

        [Bindable]
        public string CompareValue =>
            _boostKind.HasValue ? (_compareValue ?? 0).GetSignStringValue(_boostKind.Value) : "-";

        [Bindable(ReturnType = typeof(CompareResult))]
        public Enum CompareResultType
        {
            get
            {
                // Having no own value counts as Less.
                if (_value == null) return CompareResult.Less;

                // A value greater than the compare value gives Less and a smaller one gives More.
                // For example, 10 against 15 gives More; a null compare value gives Equals.
                return _compareValue == null || _value.Value == _compareValue.Value
                    ? CompareResult.Equals
                    : (_value.Value > _compareValue.Value ? CompareResult.Less : CompareResult.More);
            }
        }

        private void Init(ulong? value, ulong? compareValue = null)
        {
            _value = value;
            _compareValue = compareValue;

            MakeBindReadyAndRebindAll();
        }

        protected void Init(ProviderKind providerKind, ulong? value = null, ulong? compareValue = null)
        {
            _providerKind = providerKind;

            // Only the provider kind is set here; a boost kind from an earlier Init stays.
            Init(value, compareValue);
        }

        protected void Init(BoostKind boostKind, ulong? value, ulong? compareValue = null)
        {
            _boostKind = boostKind;

            Init(value, compareValue);
        }

        public void Init(BoostValueWithProvider boost)
        {
            Init(boost.BoostWithProvider, boost.Value);
        }

        public void Init(BoostWithProvider boostWithProvider, ulong? value, ulong? compareValue = null)
        {
            _boostWithProvider = boostWithProvider;
            // The boost kind comes from the pair, so Name and the formatted values follow it.
            Init(_boostWithProvider.BoostKind, value, compareValue);
        }
    }
}
