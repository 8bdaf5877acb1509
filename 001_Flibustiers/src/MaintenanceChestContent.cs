/*
 * Popup that opens the maintenance prize chest on the server and lists the items it contained.
 * Show sends the request and shows the popup. When the reply arrives, a reply with no result
 * closes the popup. Otherwise each rewarded item gets a widget in the items container.
 */
using System.Collections.Generic;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class MaintenanceChestContent : PopupContent
{
    [SerializeField]
    private Transform _itemsContent;
    [SerializeField]
    private GenericItemWidget _itemPrefab;

    List<InventoryItem> reward;
    private System.Action _onOpenedCallback;
    private bool _listenChanges = true;

    protected override void Show(object data)
    {
        Rpc.OpenMaintenancePrizeChest(Void.Instance).Then(ack =>
        {
            // With no result the popup closes, and ShowReward then clears the container and
            // returns early.
            if (ack.Result == null)
                ClosePopup();

            ShowReward(ack);
        });
        reward = null;
        base.Show(data);
        RebindAll();
    }

    private void ShowReward(LootAck result)
    {
        ClearContent();
        // Guards the loop below, since a missing result has no item list to read.
        if (result.Result == null)
            return;
        reward = result.Result.Items;
        foreach (var item in result.Result.Items)
        {
            var go = Instantiate(_itemPrefab);
            go.transform.SetParent(_itemsContent, false);
            go.Init(item, false, false);
            go.MakeBindReadyAndRebindAll();
            go.gameObject.SetActive(true);
        }
        RebindAll();
    }

    private void ClearContent()
    {
        foreach (Transform child in _itemsContent)
        {
            // Destroy only takes effect at the end of the frame, so the child is deactivated first
            // to disappear at once.
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
    }

    public void ClosePopup()
    {
        reward = null;
        CloseSelf();
    }
}
