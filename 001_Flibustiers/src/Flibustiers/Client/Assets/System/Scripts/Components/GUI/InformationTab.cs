/*
 * Exposes the localized game rules text for binding, and rebuilds all bindings each time the tab
 * is activated.
 */
using Binding;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class InformationTab : ATab
    {
        [Bindable]
        private string Text => ScriptLocalization.Get("GameRules_Text");

        protected override void ActivateCore(object data)
        {
            base.ActivateCore(data);
            MakeBindReadyAndRebindAll();
        }
    }
}
