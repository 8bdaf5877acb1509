/*
 * Maps a bool source onto a Slider as 1 or 0, and turns user changes back into a bool for the
 * setter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

namespace Binding {
	[BindTo(typeof (Boolean))]
	public class SliderBooleanBinder : ABinder {
		protected override void Bind(bool init) {
			_slider.value = _getter() ? 1 : 0;
		}

		void Awake() {
			if (_slider == null) _slider = GetComponent<Slider>();
			Init(ref _getter);
			Init(ref _setter);
			_slider.onValueChanged.AddListener(OnSliderValueChanged);
		}

		private void OnSliderValueChanged(Single value) {
			// The threshold is the midpoint: 0.3 gives false and 0.8 gives true.
			_setter(value > 0.5f);
		}

		#region Binding variables

		[SerializeField]
		private Slider _slider;

		private Func<bool> _getter;
		private Action<bool> _setter;

		#endregion
	}
}
