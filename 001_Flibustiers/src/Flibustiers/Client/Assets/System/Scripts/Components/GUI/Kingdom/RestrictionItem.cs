/*
 * One row of a restriction list, holding a localization key and a check delegate.
 * CompleteRestriction calls the delegate on every read, so each rebind shows the latest result.
 */
using Binding;
using I2.Loc;
using System;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class RestrictionItem : APropertyBindableBehaviour
    {
        string _restrictionText;
        Func<bool> _checker;

        /// <summary>
        /// A row without a checker counts as satisfied.
        /// </summary>
        [Bindable]
        public bool CompleteRestriction { get { return _checker == null || _checker(); } }

        [Bindable]
        string RestrictionText { get { return ScriptLocalization.Get(_restrictionText); } }

        public RestrictionItem Init(string localizeKey, Func<bool> checker)
        {
            _restrictionText = localizeKey;
            _checker = checker;
            MakeBindReadyAndRebindAll();
            // Returns itself so that creating the row and calling Init can be chained.
            return this;
        }
    }
}
