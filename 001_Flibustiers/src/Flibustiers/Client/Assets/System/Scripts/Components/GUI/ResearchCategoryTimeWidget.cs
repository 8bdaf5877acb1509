/*
 * Adds the name and icon of the research being timed to a TimerWidget. Each setter always stores
 * its value but raises a change notification only once ReadyForBind is true, so values set before
 * then are only stored.
 */
using Binding;
using Flibustiers.Client.System.Scripts.Components;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ResearchCategoryTimeWidget : TimerWidget
    {
        private AsyncSprite _activeResearchIcon;
        [Bindable]
        public AsyncSprite ActiveResearchIcon
        {
            get { return _activeResearchIcon; }
            set
            {
                _activeResearchIcon = value;
                if (ReadyForBind)
                {
                    // The property name string must match the property, or the binding will not
                    // refresh.
                    RaisePropertyChanged("ActiveResearchIcon");
                }
            }
        }

        private string _activeResearchName;
        [Bindable]
        public string ActiveResearchName
        {
            get { return _activeResearchName; }
            set
            {
                _activeResearchName = value;
                if (ReadyForBind)
                {
                    RaisePropertyChanged("ActiveResearchName");
                }
            }
        }
    }
}
