/*
 * Default GUI provider: it reports no open window and no active controller, and ignores window
 * subscriptions. All members are virtual so subclasses can supply real behaviour.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Map.Providers
{
    public class GameGUIProvider
    {

        public virtual void SubscribeOnWindowOpened(Lifetime lifetime, Action listener)
        {
        }

        public virtual void SubscribeOnWindowClosed(Lifetime lifetime, Action listener)
        {
        }

        public virtual bool WindowOpened
        {
            get { return false; }
        }

        public virtual bool HasActiveController
        {
            get { return false; }
        }
    }
}
