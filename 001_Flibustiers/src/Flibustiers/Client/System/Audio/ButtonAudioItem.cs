/*
 * Plays the configured clip for a UI pointer, either on press or on click as set, and applies the
 * serialized pitch to the new source.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Flibustiers.Client.System.Audio
{
    public class ButtonAudioItem : AudioItem, IPointerClickHandler, IPointerDownHandler
    {
        [SerializeField]
        private bool _playOnPress;

        [SerializeField]
        private float _pitch = 1.0f;
        
        public void OnPointerClick(PointerEventData eventData)
        {
            // Exactly one handler plays per interaction: click when the press flag is off, press
            // when it is on.
            if (!_playOnPress)
            {
                var source = Play();
                if (source != null)
                {
                    source.SetPitch(_pitch);
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (_playOnPress)
            {
                var source = Play();
                if (source != null)
                {
                    source.SetPitch(_pitch);
                }
            }
        }
    }
}
