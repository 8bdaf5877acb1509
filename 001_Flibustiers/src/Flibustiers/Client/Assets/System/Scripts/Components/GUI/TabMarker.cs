/*
 * Connects a toggle button to an ATab. The Tab setter wires the toggle to activate or deactivate
 * that tab and binds the caption, icon and notification counts read from it. A ratio on an
 * optional material is refreshed every frame from the marker's rectangle.
 */
using System.Linq;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class TabMarker : APropertyBindableBehaviour
	{
		[SerializeField]
		Toggle _toggle;

		[SerializeField]
		Material _vfxMaterial;

		[SerializeField]
		GameObject _iconObject;

		ATab _tab;

		#region Bindable properties
		[Bindable]
		public bool IsActive { get { return _toggle.isOn; } }

		[Bindable]
		public string Caption { get { return ScriptLocalization.Get(_tab.TitleKey); } }

		[Bindable]
		public AsyncSprite Icon { get { return _tab.Icon; } }

		/// <summary>
		/// Counts are requested from the tab again on each rebind; a flag is false only when its
		/// count is exactly zero.
		/// </summary>
		[Bindable]
		public bool ShowNotification { get { return _tab.GetNotificationsCount() != 0; } }

		[Bindable]
		public string NotificationCount { get { return _tab.GetNotificationsCount().ToString(); } }

		[Bindable]
		public bool ShowCompletedNotification { get { return _tab.GetCompletedNotificationsCount() != 0; } }

		[Bindable]
		public string CompletedNotificationCount { get { return _tab.GetCompletedNotificationsCount().ToString(); } }
		#endregion

		public ATab Tab
		{
			get { return _tab; }
			set
			{
				_tab = value;
				// Removes every listener first, including any added through SetToggleAction, so
				// that method must be called after Tab is assigned; the removal also keeps
				// ToggleChanged from being registered twice.
				_toggle.onValueChanged.RemoveAllListeners();
				_toggle.onValueChanged.AddListener(ToggleChanged);
				_iconObject.SetActive(_tab.HasIcon());
				MakeBindReadyAndRebindAll();
			}
		}

		public Toggle Toggle
		{
			get { return _toggle; }
		}

		public object Data { get; set; }

		public void SetToggleAction(UnityAction<bool> action)
		{
			_toggle.onValueChanged.AddListener(action);
		}

		private void ToggleChanged(bool isOn)
		{
			// only activate from inactive state
			if (isOn && !_tab.gameObject.activeSelf)
			{
				_tab.Activate(true);
				// Rebinding refreshes IsActive, which reads the toggle state directly.
				RebindAll();
			}
			else if (!isOn && _tab.gameObject.activeSelf)
			{
				_tab.Deactivate();
				RebindAll();
			}
		}

		private void LateUpdate()
		{
			if (_vfxMaterial == null)
				return;
			var rt = GetComponent<RectTransform>();

			// Height over width of the marker's rect, e.g. 40 by 160 gives 0.25; the value is
			// written to the referenced material on every LateUpdate.
			_vfxMaterial.SetFloat("_Ratio", rt.rect.height / rt.rect.width);
		}
	}
}
