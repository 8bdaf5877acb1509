/*
 * Plays, loops or stops audio entries picked by a string name from a serialized list, each entry
 * pairing a name with an AudioItemProp that reaches the library. Each method scans the list in
 * order and acts only on the first entry whose name matches exactly, so a later duplicate name is
 * never reached and an unknown name does nothing.
 */
using UnityEngine;

namespace Flibustiers.Client.System.Audio
{
    public class AnimEventAudioItem : MonoBehaviour
    {
        [SerializeField]
        private ClipByName[] _clips;

        public void PlayOneShot(string songName)
        {
            foreach (ClipByName clipByName in _clips)
            {
                if (clipByName.Name != songName)
                    continue;

                clipByName.Clip.PlayOneShot(this);
                return;
            }
        }

        public void PlaySong(string songName)
        {
            foreach (ClipByName clipByName in _clips)
            {
                if (clipByName.Name != songName)
                    continue;

                clipByName.Clip.Play(this);
                return;
            }
        }
        
        /// <summary>
        /// Starts the entry through the library's own play type and then forces looping on the
        /// returned source.
        /// </summary>
        public void PlayLooped(string songName)
        {
            foreach (ClipByName clipByName in _clips)
            {
                if (clipByName.Name != songName)
                    continue;

                // The returned source is null when the library or clip key is missing, and is then
                // left alone.
                var source = clipByName.Clip.Play(this);
                if (source != null)
                    source.SetLoop(true);
                return;
            }
        }

        public void StopSong(string songName)
        {
            foreach (ClipByName clipByName in _clips)
            {
                if (clipByName.Name != songName)
                    continue;

                // The true argument asks the library to fade the sound out rather than cut it.
                clipByName.Clip.Stop(this, true);
                return;
            }
        }

        [global::System.Serializable]
        private struct ClipByName
        {
            public string Name;
            public AudioItemProp Clip;
        }
    }
}
