/*
 * GoToggle switches between an active and an inactive object on click and raises events. A toggle
 * linked to a GoToggleGroup registers with it while enabled and sends its click to the group. At
 * the end of the frame the group turns on every registered toggle whose index matches and turns
 * the rest off. The group is also an int binder: Bind reads the bound value and switches to it,
 * user switches write the index back through the setter, and _inGetter stops the value read during
 * Bind from being written back.
 */
using Binding;

using Flibustiers.Client.Assets.System.Core;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Flibustiers.Client.System.Scripts.Components.GUI
{
	public class GoToggle : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		private GoToggleGroup _toggleGroup;
		[SerializeField]
		private int _toggleGroupIndex;

		[Group("States")]
		[SerializeField]
		private GameObject _active;
		[SerializeField]
		private GameObject _inactive;

		[Group("Events")]
		public Toggle.ToggleEvent OnValueChanged = new Toggle.ToggleEvent();

		public Button.ButtonClickedEvent OnActivate = new Button.ButtonClickedEvent();

		private bool _state;

		public int ToggleGroupIndex
		{
			get { return _toggleGroupIndex; }
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (_toggleGroup != null)
			{
				_toggleGroup.SwitchTo(this);
			}
			else
			{
				// A toggle without a group just flips its own state.
				SetState(!_state);
			}
		}

		internal void SetState(bool on)
		{
			_state = on;
			if (_state)
			{
				if (_active != null)
				{
					_active.SetActive(_state);
				}
				if (_inactive != null)
				{
					_inactive.SetActive(!_state);
				}
			}
			else
			{
				if (_inactive != null)
				{
					_inactive.SetActive(!_state);
				}
				if (_active != null)
				{
					_active.SetActive(_state);
				}
			}
			// OnValueChanged fires on every SetState call, even when the state is unchanged, and
			// OnActivate fires only when the toggle is turned on.
			OnValueChanged.Invoke(_state);
			if (_state)
			{
				OnActivate.Invoke();
			}
		}

		#region monobehaviour

		private void Awake()
		{
			if (_active != null)
			{
				// Before any group switch, index 0 starts out showing its active object and every
				// other index its inactive one.
				_active.SetActive(_toggleGroupIndex == 0);
			}
			if (_inactive != null)
			{
				_inactive.SetActive(!(_toggleGroupIndex == 0));
			}
		}

		private void OnEnable()
		{
			if (_toggleGroup != null)
			{
				// Registration follows enable and disable, so a disabled toggle is not updated by
				// group switches.
				_toggleGroup.AddToggle(this);
			}
		}

		private void OnDisable()
		{
			if (_toggleGroup != null)
			{
				_toggleGroup.RemoveToggle(this);
			}
		}

		#endregion
	}

	// Упрощенный аналог Toggle,
	// используется для отлавливания нажатий на кнопки в рамках группы
	[BindTo(typeof(int))]
	public class GoToggleGroup : ABinder
	{
		private Action<int> _setter;
		private Func<int> _getter;
		private bool _inGetter;

		private List<GoToggle> _toggles = new List<GoToggle>(10);

		public void AddToggle(GoToggle toggle)
		{
			_toggles.Add(toggle);
		}

		public void RemoveToggle(GoToggle toggle)
		{
			_toggles.Remove(toggle);
		}

		public void SwitchTo(GoToggle goToggle)
		{
			SwitchTo(goToggle.ToggleGroupIndex);
		}

		public void SwitchTo(int index)
		{
			// The visual state is applied at the end of the frame by this component's coroutine,
			// while the bound value is set right away.
			StartCoroutine(SetStateDelayed(index));
			// The write-back is skipped while Bind is applying the bound value.
			if (_setter != null && !_inGetter)
			{
				// set value via provided closure
				try
				{
					_setter(index);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		public void SwitchToDelayed(int index)
		{
			// This differs from SwitchTo only in that the coroutine is started through Game.Run,
			// not through this behaviour's StartCoroutine.
			Game.Run(SetStateDelayed(index));
			if (_setter != null && !_inGetter)
			{
				// set value via provided closure
				try
				{
					_setter(index);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
		protected override void Bind(bool init)
		{
			if (_getter == null)
			{
				return;
			}
			// The flag brackets the call so that SwitchTo does not push the value it just read
			// back into the source.
			_inGetter = true;
			SwitchTo(_getter());
			_inGetter = false;
		}

		private void Awake()
		{
			// Without a Target neither accessor is set, so Bind returns at once and switches are
			// never written back.
			if (Target == null)
			{
				return;
			}
			this.Init(ref _getter, true);
			this.Init(ref _setter, false);
		}

		private IEnumerator SetStateDelayed(int index)
		{
			// After the wait, each registered toggle is set, and only those whose index matches
			// are turned on.
			yield return new WaitForEndOfFrame();
			foreach(var toggle in _toggles.ToArray())
			{
				toggle.SetState(toggle.ToggleGroupIndex == index);
			}
		}
	}
}
