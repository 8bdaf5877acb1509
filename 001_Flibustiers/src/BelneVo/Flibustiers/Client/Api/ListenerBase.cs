using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace BelneVo.Flibustiers.Client.Api
{
    /// <summary>
    /// Base of the generated notification listeners: the listener maps names to message types and
    /// typed subscriptions; a subclass keeps the subscribers, turns raw data into messages and calls
    /// the subscribers.
    /// </summary>
    public abstract class ListenerBase
    {
        protected abstract void Subscribe(string methodName, Lifetime lifetime, Action<object> actionDelegate);

        protected abstract object Deserialize(Type messageType, object data);

        protected abstract void Call(string methodName, object data);
    }
}
