/*
 * Client equipment inventory that applies server deltas to Items by item UID. It then passes the
 * whole delta to listeners registered with a lifetime.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using static Flibustiers.Client.System.Catch;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientEquipment : EquipmentInventory
    {

        private readonly Lifetime _lifetime;
        private readonly List<Action<EquipmentInventoryDelta>> _listeners = new List<Action<EquipmentInventoryDelta>>();


        public ClientEquipment(Lifetime lifetime)
        : base(Game.Data)
        {
            _lifetime = lifetime;
        }

        public void ApplyChange(EquipmentInventoryDelta delta)
        {
            // Entries are applied in order. An unknown action throws out of the loop, which leaves
            // earlier entries applied and skips FireChanged.
            foreach (var serverDelta in delta.Delta)
            {
                switch (serverDelta.Action)
                {
                    case EquipmentAction.Add:
                        Items.Add(serverDelta.Item.UID, serverDelta.Item);
                        break;
                    case EquipmentAction.Remove:
                        Items.Remove(serverDelta.Item.UID);
                        break;
                    case EquipmentAction.Update:
                    case EquipmentAction.Quality:
                    case EquipmentAction.UpdateAll:
                        // Update, Quality and UpdateAll all replace the stored item: they remove
                        // it by UID, then add the delta's item under the same UID.
                        Items.Remove(serverDelta.Item.UID);
                        Items.Add(serverDelta.Item.UID, serverDelta.Item);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            FireChanged(delta);
        }

        public void ListenForChange(Lifetime lifetime, Action<EquipmentInventoryDelta> action)
        {
            var intersection = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            _listeners.Add(intersection, action);
        }

        protected override void FireChanged(EquipmentInventoryDelta inventoryDelta)
        {
            // A delta with no entries notifies no listener, so an empty ApplyChange has no visible
            // effect.
            if (inventoryDelta.Delta.Count == 0)
                return;

            foreach (var del in _listeners)
            {
                // Each listener is copied into its own local before the lambda and run through
                // Error, with a message that names this event.
                var current = del;

                Error(() => current(inventoryDelta), "Exception while firing event in ClientInventory->FireUpdate: {0}");
            }
        }
    }
}
