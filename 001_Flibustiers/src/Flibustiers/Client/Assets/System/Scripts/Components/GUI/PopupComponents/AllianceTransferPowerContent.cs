/*
 * Confirmation popup for appointing another member as alliance chief. Show takes a Data holding
 * the target user and an action, then fills the user widget and a description that names the user
 * in colour. AppointChief runs the action and then closes.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
	using global::System;
	using I2.Loc;
	using BelneVo.Flibustiers.Common.Api;
	using UnityEngine;
	using UnityEngine.UI;

	public class AllianceTransferPowerContent : PopupContent
	{
		private Data _data;

		[SerializeField] private UserInfoWidget userInfoWidget;

		[Binding.Bindable]
		string TextDescription => this._data == null ? string.Empty : string.Format(ScriptLocalization.Al_TransferPowerPopup, "<color=#AA2D36FF>" + this._data.UserInfo.UserName + "</color>");

		protected override void Show(object data)
		{
			this._data = data as Data;
			if (this._data == null)
				return;

			this.userInfoWidget.Init(this._data.UserInfo);

			this.MakeBindReadyAndRebindAll();
			base.Show(data);
		}

		public void AppointChief()
		{
			// Exceptions from the action are logged to the Unity console, so the popup still
			// closes.
			try
			{
				this._data.AppointAction?.Invoke();
			}
			catch (Exception e)
			{
				Debug.LogError("Error on call action: " + e);
			}

			this.CloseSelf();
		}

		public class Data
		{
			public UserInfoCropped UserInfo;
			public Action AppointAction;
		}
	}
}
