/*
 * Shows a yes/no confirmation for an alliance request. Open stores the alliance info and a
 * callback and binds the alliance's name-with-tag and banner. Either button reports its answer to
 * the callback and then closes the popup.
 */
using System;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class AllianceConfirmRejectRequestContent : PopupContent
{
	private AllianceInfoCropped _info;
	private Action<bool> _callback;

	[Binding.Bindable]
	private string AllianceName => this._info.GetNameWithTag();

	[Binding.Bindable]
	private AllianceBanner AllianceBanner => this._info.AllianceBanner;


	public void Open(AllianceInfoCropped info, Action<bool> callback)
	{
		// Both fields are set before base.Open and the rebind, because the bindable properties
		// read _info.
		this._info = info;
		this._callback = callback;

		base.Open(this._info);
		this.MakeBindReadyAndRebindAll();
	}

	public void OnYesClick()
	{
		this._callback?.Invoke(true);
		this.CloseSelf();
	}

	public void OnNoClick()
	{
		this._callback?.Invoke(false);
		this.CloseSelf();
	}
}
