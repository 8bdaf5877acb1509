/*
 * Holds the HUD resource items and keeps them in sync with the inventory. Any inventory change
 * that touches a resource reinitializes every item, and each resource delta triggers the matching
 * item's animation. Items are initialized once, after both subscriptions are made.
 */
using System.Collections.Generic;
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Controls
{
    public class HudResourcesControl : AHudControl
    {
        [SerializeField]
        public List<HudResourceItem> _resourcesList;

        protected override void OnInitialize()
        {
            State.Inventory.OnListenInventoryChanged(_lifetime, OnResourceChange);
            // Like the one above, this subscription ends with the lifetime the control was
            // initialized with.
            State.Inventory.SubsribeResourcesDeltaChanged(_lifetime, OnResourcesDeltaChange);
            
            _resourcesList.ForEach(i => i.Init());
        }

        private void OnResourceChange(InventoryItems changedItems)
        {
            if (changedItems.Items.Any(i => i.Kind.IsResource()))
            {
                _resourcesList.ForEach(i => i.Init());
            }
        }

        private void OnResourcesDeltaChange(List<InventoryItem> items)
        {
            foreach (var item in items)
            {
                if (item.Kind.IsResource())
                {
                    // Find returns the first item with this resource type; resources with no HUD
                    // item are skipped, and the delta is cast to int before animating.
                    var hudResourceItem = _resourcesList.Find(i => i._resourceType == item.Kind.ToResourceType());
                    if (hudResourceItem != null)
                    {
                        hudResourceItem.AnimateDelta((int)item.Delta);
                    }
                }
            }
        }
    }
}
