/*
 * Default settings provider with shadows, animation and effects all on, and change subscriptions
 * ignored. Virtual members let a subclass report real settings.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Map.Providers
{
    public class GameSettingsProvider
    {
        public virtual void SubscribeOnChange(Lifetime lifetime, Action listener)
        {
        }

        public virtual bool Shadows
        {
            get { return true; }
        }

        public virtual bool Animation
        {
            get { return true; }
        }

        public virtual bool Effects
        {
            get { return true; }
        }
    }
}
