/*
 * Base connection provider whose virtual members report never connected and accept subscriptions
 * without storing them. Subclasses can override each member.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Map.Providers
{
    public class GameConnectionProvider
    {
        public virtual bool Connected
        {
            get { return false; }
        }

        public virtual void SubscribeOnConnect(Lifetime lifetime, Action listener)
        {
        }

        public virtual void SubscribeOnClose(Lifetime lifetime, Action listener)
        {
        }
    }
}
