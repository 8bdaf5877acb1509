/*
 * Plays its configured clip once, as soon as the component wakes.
 */
namespace Flibustiers.Client.System.Audio
{
    public class AutoStartAudioItem : AudioItem
    {
        private void Awake()
        {
            Play();
        }
    }
}
