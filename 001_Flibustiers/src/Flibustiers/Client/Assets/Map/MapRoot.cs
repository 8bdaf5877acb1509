/*
 * Ties loading of the shared map view to this object's enable state. Enabling starts a coroutine
 * that waits two frames and then loads the view. Disabling stops that coroutine and unloads the
 * view if it is loaded. Destroying the object clears the global map reference.
 */
using System.Collections;
using UnityEngine;

namespace Flibustiers.Client.Assets.Map
{
    public class MapRoot : RootBase
    {
        private Coroutine _coroutine;
        protected override void Awake()
        {
            base.Awake();
            // Registers its own game object as a child through the base class.
            AddChild(gameObject);
        }

        void OnDisable()
        {
            StopLoad();
        }

        void OnEnable()
        {
            StartLoad();
        }

        void StopLoad()
        {
            // _coroutine is not cleared when LoadView finishes, so a finished load still leads to
            // an unload here; the guard only skips the case where loading never started.
            if (_coroutine == null) return;

            StopCoroutine(_coroutine);
            _coroutine = null;

            if (System.Core.Game.State.MapManager.View.Loaded)
            {
                System.Core.Game.State.MapManager.View.Unload();
            }
        }

        void StartLoad()
        {
            // Clears any earlier coroutine first, so two loads never run at once.
            StopLoad();

            _coroutine = StartCoroutine(LoadView());
        }

        IEnumerator LoadView()
        {
            // Two empty yields delay the load by two frames after enabling.
            yield return null;
            yield return null;
            System.Core.Game.State.MapManager.View.Load();
        }
        void OnDestroy()
        {
            System.Core.Game.Internal.Map = null;
        }
    }
}
