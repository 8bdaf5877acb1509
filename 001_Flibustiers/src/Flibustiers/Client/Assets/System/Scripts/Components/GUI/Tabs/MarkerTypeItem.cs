/*
 * A bindable row for one kingdom marker type with a selected flag. Init stores the type and
 * rebinds. A change of Selected stores the new value, fires StateChanged with the type and new
 * state, then notifies bindings; setting the current value again does nothing.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    using global::System;

    using Binding;

    using BelneVo.Flibustiers.Common.Api;

    public class MarkerTypeItem : APropertyBindableBehaviour
    {
        private bool _selected;

        private KingdomMarkerType _type;

        public MarkerTypeItem()
        {
        }

        [Bindable]
        public Enum Type
        {
            // Exposed as Enum for binding; the setter casts the value back to KingdomMarkerType.
            get => 
                        this._type;
            set
            {
                this._type = (KingdomMarkerType)(object)value;
            }
        }

        [Bindable]
        public bool Selected
        {
            get => 
                        this._selected;
            set
            {
                if (value != this._selected)
                {
                    this._selected = value;
                    if (this.StateChanged != null)
                    {
                        this.StateChanged((KingdomMarkerType)this.Type, value);
                    }

                    this.RaisePropertyChanged("Selected");
                }
            }
        }

        public void Init(KingdomMarkerType type)
        {
            this.Type = type;
            this.MakeBindReadyAndRebindAll();
        }

        public event Action<KingdomMarkerType, bool> StateChanged;
    }
}
