using System;
using UnityTools.Threading;

namespace BelneVo.Flibustiers.Client.Api
{
    /// <summary>
    /// Base of the generated service clients: each client method makes a task and hands it to
    /// Send with the call's wire name and response type; the channel behind Send resolves the task
    /// with the response.
    /// </summary>
    public abstract class ClientRpcBase
    {
        protected abstract void Send(string methodName, object request, Type responseType, IUnityTask task);
    }
}
