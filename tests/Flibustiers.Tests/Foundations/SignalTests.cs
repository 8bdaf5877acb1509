/*
 * A Signal delivers each Fire only to subscribers whose lifetime is still alive. After the nested
 * subscriber lifetime ends, only the owner's handler receives 2.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using Xunit;

namespace Flibustiers.Tests
{
    public class SignalTests
    {
        [Fact]
        public void SubscriberIsGoneWithItsLifetime()
        {
            var owner = Lifetimes.Define(EternalLifetime.Instance);
            var signal = new Signal<int>(owner.Lifetime);
            var subscriber = Lifetimes.Define(owner.Lifetime);
            var staying = new List<int>();
            var leaving = new List<int>();
            signal.Subscribe(owner.Lifetime, staying.Add);
            signal.Subscribe(subscriber.Lifetime, leaving.Add);

            signal.Fire(1);
            // Ending the subscriber's lifetime removes its handler, while the signal and the other
            // subscriber stay.
            subscriber.Terminate();
            signal.Fire(2);

            Assert.Equal(new[] { 1, 2 }, staying);
            Assert.Equal(new[] { 1 }, leaving);
        }
    }
}
