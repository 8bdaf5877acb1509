/*
 * Popup for posting text to an alliance wall. Show needs an AllianceId and clears the input.
 * ApplyMessage posts any non-empty input for that alliance and then closes.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class AllianceWriteWallMessageContent : PopupContent
{
	private AllianceId _allianceId;

	[Binding.Bindable]
	public string Input { get; set; }

	protected override void Show(object data)
	{
		this._allianceId = data as AllianceId;
		if (this._allianceId == null)
			return;

		this.Input = string.Empty;
		this.MakeBindReadyAndRebindAll();
		base.Show(data);
	}

	public void ApplyMessage()
	{
		if (!string.IsNullOrEmpty(this.Input))
		{
			Rpc.PostAllianceWallMessage(new AlliancePostWallMessageRequest
			{
				AllianceId = this._allianceId,
				Text = this.Input
			});
		}

		// The popup closes even when the input is empty, and it does not wait for the post's
		// result.
		this.CloseSelf();
	}
}
