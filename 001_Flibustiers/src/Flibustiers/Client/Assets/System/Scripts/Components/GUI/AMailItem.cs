/*
 * Shared base for mail list rows. It exposes read state and times to bindings and holds a check
 * box and a click event, and Init resets that state each time the row is reused.
 */
using System;
using Binding;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public abstract class AMailItem : APropertyBindableBehaviour
    {
	    [Bindable] public abstract string Time_hh_mm { get; }
	    [Bindable] public abstract string Time_dd_mm_yyyy { get; }
	    [Bindable] public abstract bool IsRead { get; }

		private bool _checked;
		
		public Action<bool> OnCheckedChanged = isChecked => {};

		[Bindable]
		public  bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked != value)
				{
					_checked = value;
					RaisePropertyChanged(nameof(Checked));
					if (OnCheckedChanged != null)
					{
						OnCheckedChanged(value);
					}
				}
			}
		}

        [Bindable]
        public virtual bool IsActive { get; set; }
        
		public void Init(object data, bool isChecked = false, bool isActive = false)
		{
			// The old check listener is dropped before Checked is set, so restoring the initial
			// state never reports to it; Checked only notifies on an actual change.
			OnCheckedChanged = null;
			
			Checked = isChecked;
			IsActive = isActive;

			Setup(data);

			// All Click handlers are removed after Setup, so owners must subscribe again after
			// each Init.
			Click?.GetInvocationList().ForEach(evnt => Click -= (Action) evnt);
		}

		public virtual void Setup(object data)
		{
			MakeBindReadyAndRebindAll();
		}

		public virtual void OpenDetailInfo()
		{
			Click?.Invoke();
		}

		public event Action Click;

    }
}
