using UnityEngine;

namespace Utils.AsyncAudio
{
    /// <summary>
    /// A bundle asset holding several clips that load and unload together. DoNotUnload keeps them
    /// loaded after the last clip is released.
    /// </summary>
    public class AsyncAudioCollection : ScriptableObject
    {
        public bool DoNotUnload;
        public AudioClip[] Clips;
    }
}
