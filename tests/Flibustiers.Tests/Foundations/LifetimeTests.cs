/*
 * Checks Lifetime termination. Actions added to a lifetime, a nested lifetime defined from it and
 * an intersection that includes it all end in reverse order of creation. They end only once even
 * when Terminate is called twice, and the intersection's other lifetime stays alive. An action
 * added after termination runs immediately.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Xunit;

namespace Flibustiers.Tests
{
    public class LifetimeTests
    {
        [Fact]
        public void TerminationRunsActionsOnceInReverseOrderAndEndsNestedAndIntersections()
        {
            var log = new List<string>();
            var parent = Lifetimes.Define(EternalLifetime.Instance, "parent");
            var other = Lifetimes.Define(EternalLifetime.Instance, "other");
            parent.Lifetime.AddAction(() => log.Add("first"));
            var nested = parent.Lifetime.Define();
            nested.Lifetime.AddAction(() => log.Add("nested"));
            var intersection = Lifetimes.CreateIntersection(other.Lifetime, parent.Lifetime);
            intersection.Lifetime.AddAction(() => log.Add("intersection"));
            parent.Lifetime.AddAction(() => log.Add("last"));

            parent.Terminate();
            // The second call adds nothing to the log.
            parent.Terminate();

            // The nested lifetime and the intersection end at the points where they were created
            // among parent's actions.
            Assert.Equal(new[] { "last", "intersection", "nested", "first" }, log);
            Assert.True(nested.IsTerminated);
            Assert.True(intersection.IsTerminated);
            Assert.False(other.IsTerminated);

            parent.Lifetime.AddAction(() => log.Add("late"));
            Assert.Equal("late", log[log.Count - 1]);
        }
    }
}
