/*
 * Default localization that returns each key unchanged as its text and ignores change
 * subscriptions.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Map.Providers
{
    public class LocalizationProvider
    {
        public virtual string Get(string key)
        {
            return key;
        }

        public virtual void SubscribeOnChanged(Lifetime lifetime, Action listener)
        {
        }
    }
}
