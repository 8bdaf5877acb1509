/*
 * Component that plays one configured library clip and hands back its source, or null.
 */
using UnityEngine;

namespace Flibustiers.Client.System.Audio
{
    public class AudioItem : MonoBehaviour
    {
        [SerializeField]
        private AudioItemProp _clip;

        public Utils.AsyncAudio.AsyncAudioSource Play()
        {
            return _clip.Play(this);
        }
    }
}
