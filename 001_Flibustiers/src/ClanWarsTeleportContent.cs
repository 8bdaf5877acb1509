/*
 * Confirms a clan-wars kingdom move with the matching card. Away from home it offers the return
 * card; at home it offers the teleport card. The card is shown with apply enabled and buy hidden,
 * and the intro text matches the direction. Applying the teleport card teleports to the rival
 * alliance kingdom, and any other kind returns home.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;

public class ClanWarsTeleportContent : PopupContent
{
	[SerializeField]
	private GenericItemWidget _item;
	private InventoryItem _inventoryItem;

	[Bindable]
	private string IntoText
	{
		get
		{
			string format = ((!IsPlayerOnEnemyKingdom) ? I2.Loc.ScriptLocalization.CvCEventTeleportConfirm_PopUp : I2.Loc.ScriptLocalization.CvCEventTeleportComeback_PopUp);
			return string.Format(format, _inventoryItem.GetLocalizedName());
		}
	}

	public bool IsPlayerOnEnemyKingdom => !Game.ClanWarsManager.UserIsAtHomeKingdom;

	protected override void Show(object data)
	{
		// base.Show runs before the item is chosen; IntoText reads _inventoryItem and is refreshed
		// by the rebind at the end.
		base.Show(data);
		if (IsPlayerOnEnemyKingdom)
		{
			_inventoryItem = Game.Inventory.GetEx(ItemKind.CvCKingdomReturnCard.ToString());
		}
		else
		{
			_inventoryItem = Game.Inventory.GetEx(ItemKind.CvCKingdomTeleportCard.ToString());
		}
		_item.Init(_inventoryItem);
		_item.SetCanApply(true);
		_item.ApplyAction = ApplayTeleport;
		_item.BuyVisible = false;
		_item.MakeBindReadyAndRebindAll();
		MakeBindReadyAndRebindAll();
	}

	private void ApplayTeleport(ItemId itemId)
	{
		if (itemId.Kind == ItemKind.CvCKingdomTeleportCard)
		{
			Game.ClanWarsManager.TeleportToRivalAllianceKingdom();
		}
		else
		{
			Game.ClanWarsManager.ReturnToHomeKingdom();
		}
	}
}
