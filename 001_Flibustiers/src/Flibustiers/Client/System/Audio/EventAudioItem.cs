/*
 * Plays the configured clip on the Unity lifecycle events selected in a flags field, which
 * defaults to OnEnable only.
 */
using System;
using UnityEngine;

namespace Flibustiers.Client.System.Audio
{
    public class EventAudioItem : AudioItem
    {
        [SerializeField]
        private Event _event = Event.OnEnable;

        #region Unity events

        private void Awake()
        {
            if ((_event & Event.Awake) == Event.Awake)
                Play();
        }

        private void OnEnable()
        {
            if ((_event & Event.OnEnable) == Event.OnEnable)
                Play();
        }

        private void OnDisable()
        {
            if ((_event & Event.OnDisable) == Event.OnDisable)
                Play();
        }

        private void OnDestroy()
        {
            if ((_event & Event.OnDestroy) == Event.OnDestroy)
                Play();
        }

        #endregion

        /// <summary>
        /// Bits combine, and each selected callback plays once: Awake | OnEnable (value 3) plays
        /// twice on first activation, while None never plays.
        /// </summary>
        [Flags]
        private enum Event
        {
            None = 0,
            Awake = (1 << 0),
            OnEnable = (1 << 1),
            OnDisable = (1 << 2),
            OnDestroy = (1 << 3)
        }
    }
}
