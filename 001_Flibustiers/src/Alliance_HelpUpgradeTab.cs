/*
 * Shows the alliance help requests the player can answer, along with the help points they have
 * earned today against the daily limit. Activation fetches the list and subscribes to help-count
 * changes for the tab's Lifetime, so every change reloads the list. Each list reply rebuilds all
 * rows from the prefab and fetches the points again, so the points stay in step with each reload.
 * Row clicks go through HelpSpecificClick, which runs the row's callback only when the server
 * accepts the help.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;
using UnityEngine.UI;
using Void = BelneVo.Flibustiers.Common.Api.Void;

public class Alliance_HelpUpgradeTab : AnItemsTab
{
	[SerializeField]
	private Alliance_HelpUpgradeItem _itemPrefab;

	private ulong _helpAmount;

	private ulong _helpLimit;

	/// <summary>
	/// Single-unit items that are used only to look up the icons for the two point kinds.
	/// </summary>
	private InventoryItem _loyaltyItem = new InventoryItem(new ItemId(ItemKind.LoyaltyPoints).CroppedId, 1uL);

	private InventoryItem _prestigeItem = new InventoryItem(new ItemId(ItemKind.PrestigePoints).CroppedId, 1uL);

	[Binding.Bindable]
	private AsyncSprite LoyaltyIcon => IconPreloader.LoadIcon(_loyaltyItem);

	[Binding.Bindable]
	private AsyncSprite PrestigeItem => IconPreloader.LoadIcon(_prestigeItem);

	[Binding.Bindable]
	private string HelpAmountText => _helpAmount.ToString();

	[Binding.Bindable]
	private string HelpLimitText => _helpLimit.ToString();

	[Binding.Bindable]
	private bool HaveRequests
	{
		get;
		set;
	}

	public override void Open()
	{
		OpenWindow();
	}

	protected override void ActivateCore(object data)
	{
		ResetScrollPosition();
		RequestHelps();
		// The subscription ends with Lifetime; while it lasts, each change triggers a full
		// RequestHelps reload.
		State.AlliancesManager.SubscribeNumberOfHelpChanged(Lifetime, delegate
		{
			RequestHelps();
		});
		MakeBindReadyAndRebindAll();
		// Points are fetched here without waiting for the list; FillHelpList fetches them again
		// when the list arrives.
		UpdatePoints();
	}

	private void UpdatePoints()
	{
		Rpc.GetUserDailyEarnedHelpLoyaltyPoints(State.StartUserInfo.UserId).Then(delegate(DailyHelpLoyaltyPoints points)
		{
			_helpAmount = points.Amount;
			_helpLimit = points.Limit;
			RebindAll();
		});
	}

	private void RequestHelps()
	{
		Rpc.GetAvailableAllianceHelpsList(Void.Instance).Then(FillHelpList);
	}

	private void FillHelpList(AllianceHelpsList helpsList)
	{
		UpdatePoints();
		// Old rows are removed first, so repeated replies replace the rows rather than adding to
		// them.
		ClearContainer(_itemsContainer);
		// An empty reply sets this to false, and the RebindAll at the end shows that state.
		HaveRequests = helpsList.HelpRequests.Count > 0;
		foreach (AllianceHelpEntry helpRequest in helpsList.HelpRequests)
		{
			Alliance_HelpUpgradeItem alliance_HelpUpgradeItem = UnityEngine.Object.Instantiate(_itemPrefab, _itemsContainer);
			alliance_HelpUpgradeItem.Init(helpRequest);
			alliance_HelpUpgradeItem.OnHelpClickAction = HelpSpecificClick;
			alliance_HelpUpgradeItem.gameObject.SetActive(value: true);
		}
		RebindAll();
	}

	public void HelpAllClick()
	{
		Rpc.HelpAllAllianceMembers(Void.Instance).Then(delegate(BoolAck ack)
		{
			// If the help-all call fails, nothing is reloaded and the rows stay as they are.
			if (ack.Result)
			{
				RequestHelps();
			}
		});
	}

	public void HelpSpecificClick(AllianceHelpEntry help, Action callback)
	{
		Rpc.HelpAllianceMember(help.HelpId).Then(delegate(BoolAck res)
		{
			// Points are refreshed whether the help succeeded or not.
			UpdatePoints();
			// The row's callback runs only for a non-null, successful ack.
			if (res != null && res.Result)
			{
				callback();
			}
		});
	}
}
