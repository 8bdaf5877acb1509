/*
 * Calls Rebind on every ABinder on its GameObject once per _periodSeconds of game time, and
 * restarts the clock whenever the component is enabled.
 */
using UnityEngine;

namespace Binding {
	[RequireComponent(typeof (ABinder))]
	public class PeriodicRebinder : MonoBehaviour {
		#region Unity Events
		void Awake() {
			_binders = GetComponents<ABinder>();
		}

		void OnEnable() {
			_timer = Time.time;
		}

		void Update() {
			if (Time.time - _timer < _periodSeconds) {
				return;
			}
			// Adding the period instead of resetting to now keeps a fixed schedule. Example: with
			// a 2 s period enabled at 10 s, rebinds happen near 12, 14 and 16.
			_timer += _periodSeconds;
			foreach (var binder in _binders) {
				binder.Rebind();
			}
		}
		#endregion Unity Events

		#region Binding variables

		[SerializeField]
		private float _periodSeconds;

		private float _timer;

		private ABinder[] _binders;

		#endregion Binding variables
	}
}
