/*
 * Passes Unity's per-frame Update and LateUpdate messages on to plain Action listeners, so map
 * editor code that is not a MonoBehaviour can run each frame. Listeners are added with a lifetime
 * through LifetimeUtls.Add, and both lists are emptied when the component is destroyed.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.MapEditor
{
    public class MapUnityTickBehaviour : MonoBehaviour
    {
        private List<Action> _update = new List<Action>();
        private List<Action> _lateUpdate = new List<Action>();

        private void Update()
        {
            // Iterates a snapshot of the list, so a listener added or removed during this loop
            // takes effect on the next tick.
            foreach (var callback in _update.ToArray())
            {
                callback();
            }
        }

        private void LateUpdate()
        {
            foreach (var callback in _lateUpdate.ToArray())
            {
                callback();
            }
        }

        /// <summary>
        /// Drops every listener reference once Unity destroys the component.
        /// </summary>
        private void OnDestroy()
        {
            _update.Clear();
            _lateUpdate.Clear();
        }

        public void SubscribeOnUpdate(Lifetime lifetime, Action listener)
        {
            LifetimeUtls.Add(_update, lifetime, listener);
        }

        public void SubscribeOnLateUpdate(Lifetime lifetime, Action listener)
        {
            LifetimeUtls.Add(_lateUpdate, lifetime, listener);
        }
    }
}
