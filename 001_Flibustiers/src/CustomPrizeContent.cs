/*
 * Shows the contents of the first prize in a UserCustomPrizesList. Closing through ClosePopup
 * claims that prize by its Uid, then clears the stored list so a second call sends no claim. Data
 * of another type keeps the previous list.
 */
using BelneVo.Flibustiers.Common;

using UnityEngine;
using UnityEngine.UI;

using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;

public class CustomPrizeContent : PopupContent
{
	[SerializeField]
	private Transform _itemsContent;
	[SerializeField]
	private GenericItemWidget _itemPrefab;
	private UserCustomPrizesList prizes;

	protected override void Show(object data)
	{
		if (data is UserCustomPrizesList)
		{
			prizes = data as UserCustomPrizesList;
		}
		base.Show(data);
		ShowReward();
		RebindAll();
	}

	private void ShowReward()
	{
		ClearContent();
		// With no list stored, the container is left empty.
		if (prizes == null)
		{
			return;
		}
		foreach (InventoryItem item in prizes.Prizes[0].Contents.Items)
		{
			GenericItemWidget genericItemWidget = Object.Instantiate(_itemPrefab);
			genericItemWidget.transform.SetParent(_itemsContent, false);
			genericItemWidget.Init(item);
			genericItemWidget.MakeBindReadyAndRebindAll();
			genericItemWidget.gameObject.SetActive(true);
		}
		RebindAll();
	}

	private void ClearContent()
	{
		foreach (Transform itemsContent in _itemsContent)
		{
			// Deactivated first because Destroy only takes effect at the end of the frame.
			itemsContent.gameObject.SetActive(false);
			Object.Destroy(itemsContent.gameObject);
		}
	}

	public void ClosePopup()
	{
		if (prizes != null)
		{
			// Only the first prize is claimed, matching the only prize displayed.
			Game.Rpc.ClaimCustomPrizeChest(prizes.Prizes[0].Uid);
		}
		prizes = null;
		CloseSelf();
	}
}
