/*
 * Owns one non-eternal Lifetime and hands it out while keeping the power to end it. Terminate and
 * Dispose both end it, and a second call does nothing because the lifetime's actions are already
 * gone.
 */
using System;

namespace BelneVo.Flibustiers.Client.Api.Lifetimes
{
    /// <summary>The owner's handle of a <see cref="Lifetime"/>: the one who may end it.</summary>
    public class LifetimeDefinition : IDisposable
    {
        private readonly Lifetime _lifetime = new Lifetime(false);

        public LifetimeDefinition(string id = null)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public Lifetime Lifetime
        {
            get { return _lifetime; }
        }

        public bool IsTerminated
        {
            get { return _lifetime.IsTerminated; }
        }

        public void Terminate()
        {
            _lifetime.Terminate();
        }

        /// <summary>
        /// Lets a using block end the lifetime when the block exits.
        /// </summary>
        public void Dispose()
        {
            Terminate();
        }
    }
}
