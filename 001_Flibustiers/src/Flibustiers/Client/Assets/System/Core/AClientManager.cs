/*
 * Base class for client managers. It holds a lifetime and an initialised flag, and it calls
 * listeners once initialisation is finalised. Subclasses override the Initialize coroutine, and
 * callers then invoke FinalizeInit to set the flag and run each registered listener.
 */
using System;
using System.Collections;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Collections.Generic;

namespace Flibustiers.Client.Assets.System.Core
{
	public abstract class AClientManager
    {
        /// <summary>
        /// Backing field shared by the three lifetime property aliases below.
        /// </summary>
        protected Lifetime cya;

        // Subclasses set and read the manager's lifetime under these names as well.
        protected Lifetime lifetime { get { return cya; } set { cya = value; } }

        protected Lifetime Lifetime { get { return cya; } set { cya = value; } }

        protected Lifetime _lifetime { get { return cya; } set { cya = value; } }
        
        protected AClientManager()
		{
			_isInited = false;
		}

        protected AClientManager(Lifetime lifetime) : this()
        {
            cya = lifetime;
        }

		public bool IsInited => _isInited;

        public virtual IEnumerator Initialize()
		{
			yield break;
		}

        public void FinalizeInit()
		{
			// The flag is set before listeners run, so a listener that reads IsInited sees true.
			_isInited = true;

            if (_listenersOnInited == null)
			{
				return;
			}

            foreach (Action listener in _listenersOnInited)
			{
				// Gives each delegate its own variable to capture instead of the loop variable.
				Action capturedListener = listener;
				Flibustiers.Client.System.Catch.Error(delegate()
				{
					capturedListener();
				}, "Exception while firing event AClientManager.FinalizeInit: {0}");
			}
		}

		/// <summary>
		/// A listener added after FinalizeInit has run is only stored, not called.
		/// </summary>
		public void SubscribeOnManagerInitedAction(Lifetime lifetime, Action onInitedAction)
		{
			if (_listenersOnInited == null)
			{
				_listenersOnInited = new List<Action>();
			}

			LifetimeUtls.Add<Action>(_listenersOnInited, lifetime, onInitedAction);
		}

		private List<Action> _listenersOnInited;
		protected bool _isInited;
	}
}
