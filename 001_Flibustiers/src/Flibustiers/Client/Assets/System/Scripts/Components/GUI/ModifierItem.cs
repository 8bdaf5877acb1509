/*
 * Exposes one unit-kind modifier to data binding: its kind, localized name and icon, its size as a
 * percentage and whether it helps or hurts. Init stores the modifier and rebinds, after which
 * every bindable getter reads from the stored value.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ModifierItem : APropertyBindableBehaviour
    {
        private UnitKindModificator _modificator;

        [Bindable(ReturnType = typeof(CombatUnitKind))]
        public Enum Type => _modificator.Kind;
        
        [Bindable]
        public string ClassName =>
            ScriptLocalization.Get($"{_modificator.Kind}_name");

        [Bindable]
        public AsyncSprite Icon => _modificator.Kind.LoadIcon();

        /// <summary>
        /// Drops the sign and divides by 100 before formatting, so -25 and 25 both give 0.25; the
        /// direction is carried by IsEffective and EffectivnessTitle instead.
        /// </summary>
        [Bindable]
        public string Value => (Math.Abs(_modificator.Modificator / 100f)).ToPersentString();

        [Bindable]
        private bool IsEffective => _modificator.Modificator >= 0;

        [Bindable]
        private string EffectivnessTitle
        {
            get
            {
                // Zero gets its own title, while IsEffective still counts zero as effective.
                if (_modificator.Modificator == 0)
                {
                    return "нейтрален";
                }

                if (_modificator.Modificator > 0)
                {
                    return ScriptLocalization.Get("effective_against");
                }

                return ScriptLocalization.Get("weak_against");
            }
        }

        public void Init(UnitKindModificator modificator)
        {
            _modificator = modificator;
            MakeBindReadyAndRebindAll();
        }
    }
}
