/*
 * Sets the splash audio source to the game's sound volume, or to zero when sound is off, once on
 * Awake.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

public class SplashScreenVolumeModifier : MonoBehaviour
{
    [SerializeField]
    private AudioSource _source;

    private void Awake()
    {
        if (Game.Audio != null)
        {
            _source.volume = Game.Audio.IsSoundOn ? Game.Audio.SoundVolume : 0;
        }
    }
}
