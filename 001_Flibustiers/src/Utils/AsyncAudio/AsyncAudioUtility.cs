/*
 * Extension entry point that finds or adds an AsyncAudioSource on the AudioSource's GameObject and
 * hands it the settings, source and async clip.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

namespace Utils.AsyncAudio
{
    public static class AsyncAudioUtility
    {
        public static void Set(this AudioSource audioSource,
            AsyncAudioClip asyncAudio, AsuncAudioSettings settings = null)
        {
            SetAudioClip(audioSource, asyncAudio, settings);
        }

        public static void SetAudioClip(
            AudioSource audioSource,
            AsyncAudioClip asyncAudio, AsuncAudioSettings settings = null)
        {
            // A null source is ignored.
            if (audioSource == null)
            {
                return;
            }

            var loader = audioSource.gameObject.GetComponent<AsyncAudioSource>();
            if (loader == null)
            {
                loader = audioSource.gameObject.AddComponent<AsyncAudioSource>();
            }

            // Settings go in before the clip, since assigning the clip can start playback, which
            // reads them.
            loader.Settings = settings;
            loader.AudioSource = audioSource;
            loader.AudioClip = asyncAudio;
        }
    }
}
