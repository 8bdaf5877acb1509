/*
 * Client copy of the gem fuse queue. A change notification overwrites the fused gem and timer id,
 * and then every registered listener is called.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientGemFuseQueue : GemFuseQueue
    {
        private Lifetime _lifetime;
        private readonly List<Action> _listeners = new List<Action>();

        public ClientGemFuseQueue(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }

        public void ApplyChange(GemFuseQueueChangeNotification notification)
        {
            // If Queue is null the state stays as it was, but the listeners are still called.
            SetState(notification.Queue);

            foreach (var action in _listeners)
                Catch.Error(() => action(), "Exception while firing event GemFuseQueue->QueueChanged: {0}");
        }

        public void SetState(GemFuseQueue gemFuseQueue)
        {
            if (gemFuseQueue == null)
                return;

            GemInFuse = gemFuseQueue.GemInFuse;
            TimerId   = gemFuseQueue.TimerId;
        }

        public void ListenQueueChanged(Lifetime lifetime, Action action)
        {
            // Ties the listener to both the queue's lifetime and the caller's by storing it under
            // their intersection.
            var intersection = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
			_listeners.Add(intersection, action);
		}
	}
}
