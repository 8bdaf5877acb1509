/*
 * A reentrancy flag. Setup sets Locked and returns the same instance for use in a using block;
 * disposing it or calling Release clears the flag.
 */
using System;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class Locker : IDisposable
    {
        public bool Locked { get; private set; }

        void IDisposable.Dispose()
        {
            Locked = false;
        }

        public Locker Setup()
        {
            Locked = true;
            return this;
        }

        public void Release()
        {
            Locked = false;
        }
    }
}
