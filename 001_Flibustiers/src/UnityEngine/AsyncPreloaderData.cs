namespace UnityEngine
{
    /// <summary>
    /// What a loading indicator shows: its animation frames and their rate.
    /// </summary>
    public class AsyncPreloaderData
    {
        public float Fps;
        public Sprite[] Sprites;
    }
}
