namespace UnityTools.Threading
{
    /// <summary>
    /// The task the WebGL build uses where no worker threads exist: it is only ever resolved by
    /// its owner, never by a body on another thread.
    /// </summary>
    public class UnityTaskWebGL : UnityTask
    {
        public UnityTaskWebGL(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }
    }
}
