/*
 * Confirmation shown before applying a booster. Show takes a Data holding the booster card and a
 * yes/no callback, and starts the timer widget from that card. The buttons pass true or false to
 * the callback and then close.
 */
using System;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class ApplyBoosterConfirmContent : PopupContent
{
	[SerializeField] private GenericBoostTimerWidget _boostTimer;

	private Data _data;

	protected override void Show(object data)
	{
		this._data = data as Data;
		if (this._data == null)
			return;

		this._boostTimer.Init(this._data.BoosterCard);

		this.MakeBindReadyAndRebindAll();
		base.Show(data);
	}

	public void YesClick()
	{
		this._data.Callback?.Invoke(true);
		this.CloseSelf();
	}

	public void NoClick()
	{
		this._data.Callback?.Invoke(false);
		this.CloseSelf();
	}

	/// <summary>
	/// Payload for Show; when Callback is null the buttons only close the popup.
	/// </summary>
	public class Data
	{
		public ActiveBoosterCardData BoosterCard;
		public Action<bool> Callback;
	}
}
