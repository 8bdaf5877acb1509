/*
 * Client copy of the craft queue that overwrites its state from server change notifications and
 * then calls every registered listener.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientCraftQueue : CraftQueue
    {

        private readonly Lifetime _lifetime;
        private readonly List<Action> _listeners = new List<Action>();


        public ClientCraftQueue(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }

        public void ApplyChange(CraftQueueChangeNotification craftQueue)
        {

            // A null Queue leaves the state unchanged, but the listeners below still run.
            SetState(craftQueue.Queue);

            foreach (var action in _listeners)
                Catch.Error(() => action(), "Exception while firing event CraftQueue->QueueChanged: {0}");
        }

        public void SetState(CraftQueue craftQueue)
        {
            if (craftQueue == null)
                return;

            CraftingEquipment = craftQueue.CraftingEquipment;
            CraftingTimer = craftQueue.CraftingTimer;
            CraftedFrom = craftQueue.CraftedFrom;
            CraftedFromItem = craftQueue.CraftedFromItem;
        }

        public void ListenQueueChanged(Lifetime lifetime, Action action)
        {
            // The listener is stored under the intersection of the queue's own lifetime and the
            // caller's, which ties it to both.
            var intersection = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            _listeners.Add(intersection, action);
        }
    }
}
