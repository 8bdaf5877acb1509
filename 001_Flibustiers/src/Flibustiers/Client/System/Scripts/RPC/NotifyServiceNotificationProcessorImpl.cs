/*
 * Dispatches incoming server notifications to delegates registered either for every method or for
 * one method name. Both Subscribe overloads bind a handler to the intersection of the processor's
 * lifetime and the caller's. Deserialize turns the raw payload back into a message object. Call
 * runs the global handlers first, then the ones stored under the method name. Each handler runs
 * inside its own try/catch, so a throwing handler is logged and the rest still run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using Utils;
using Debug = UnityEngine.Debug;

namespace Flibustiers.Client.System.Scripts.RPC
{
    public class NotifyServiceNotificationProcessorImpl : NotifyServiceNotificationProcessor
    {
        private readonly Lifetime _lifetime;
        /// <summary>
        /// Per-method handlers keyed by notification method name; a list is created the first time
        /// anyone subscribes to that name.
        /// </summary>
        private readonly Dictionary<string, List<Action<object>>> _callsTable = new Dictionary<string, List<Action<object>>>();
        /// <summary>
        /// Handlers that receive every notification together with its method name; RpcClient2
        /// registers one to log each notification.
        /// </summary>
        private readonly List<Action<string, object>> _calls = new List<Action<string, object>>();

        public NotifyServiceNotificationProcessorImpl(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }

        /// <summary>
        /// Returns this so it can be chained straight after the constructor, as RpcClient2 does.
        /// </summary>
        public NotifyServiceNotificationProcessorImpl Subscribe(Lifetime lifetime, Action<string, object> actionDelegate)
        {
            var intersection = Lifetimes.CreateIntersection(_lifetime, lifetime);
            LifetimeUtls.Add(_calls, intersection.Lifetime, actionDelegate);
            return this;
        }

        protected override void Subscribe(string methodName, Lifetime lifetime, Action<object> actionDelegate)
        {
            List<Action<object>> list;
            if (!_callsTable.TryGetValue(methodName, out list))
            {
                list = new List<Action<object>>();
                _callsTable[methodName] = list;
            }

            var intersection = Lifetimes.CreateIntersection(_lifetime, lifetime);
            LifetimeUtls.Add(list, intersection.Lifetime, actionDelegate);
        }

        protected override object Deserialize(Type messageType, object data)
        {
            // The payload must be a byte array; any other object makes the cast throw
            // InvalidCastException before anything is read.
            using (var stream = new MemoryStream((byte[])data))
            {
                return OurSerializer.Deserialize(messageType, stream);
            }
        }

        protected override void Call(string methodName, object data)
        {
            // Global handlers run before method-specific ones and get the method name as well as
            // the data.
            if (_calls.Count != 0)
            {
                // Handlers are invoked from the list ListPool.Pop returns rather than from _calls
                // itself, and that list is handed back with ListPool.Push once all have run.
                var list = ListPool<Action<string, object>>.Pop(_calls);
                foreach (var action in list)
                {
                    try
                    {
                        action(methodName, data);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
                ListPool.Push(list);
            }

            List<Action<object>> actionsList;
            // A method with no per-method subscribers ends here, after the global handlers have
            // already seen it.
            if (!_callsTable.TryGetValue(methodName, out actionsList))
            {
                return;
            }

            var actionsListCopy = ListPool<Action<object>>.Pop(actionsList);
            foreach (var action in actionsListCopy)
            {
                try
                {
                    action(data);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            ListPool.Push(actionsListCopy);
        }
    }
}
