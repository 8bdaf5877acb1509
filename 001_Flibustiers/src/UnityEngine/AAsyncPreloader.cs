namespace UnityEngine
{
    /// <summary>
    /// A loading indicator shown over a graphic while its sprite loads.
    /// </summary>
    public abstract class AAsyncPreloader : MonoBehaviour
    {
        public abstract void Play(bool startFrame = false);
        public abstract void Stop();
        public abstract void SetData(AsyncPreloaderData data);
        public abstract void SetTarget(Component graphic);
    }
}
