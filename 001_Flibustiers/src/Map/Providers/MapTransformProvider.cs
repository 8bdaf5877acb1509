/*
 * Builds the scene hierarchy for the map: a root "Map" object with one child container per layer
 * (cells, marches, decor, weather, UI pool and so on). It hands these containers out to the code
 * that places objects. The root survives scene loads and is destroyed only when the context's
 * lifetime ends, which also removes every child. Pooling here toggles active state rather than
 * moving objects, so pooled objects keep their current parent.
 */
using System;
using UnityEngine;

namespace Map.Providers
{
    public class MapTransformProvider : IDisposable
    {
        private readonly Transform _rootTransform;
        private readonly Transform _cellTransform;
        /// <summary>
        /// The Pool container is deactivated at creation, so anything parented under it is hidden
        /// regardless of its own active flag.
        /// </summary>
        private readonly Transform _poolTransform;
        private readonly Transform _marchTransform;
        private readonly Transform _marchLineTransform;
        /// <summary>
        /// Built with a RectTransform and a disabled Canvas, so UI elements parented here are laid
        /// out as UI but not drawn.
        /// </summary>
        private readonly Transform _guiPoolTransform;
        private readonly Transform _decorTransform;
        private readonly Transform _bookmarkTransform;
        private readonly Transform _backgrounudTransform;
        private readonly Transform _skyTransform;
        private readonly Transform _snowTransform;
        private readonly Transform _rayTransform;
        private readonly Transform _windTransform;
        private readonly Transform _tornadoTransform;
        private readonly Transform _allianceHallRegionTransform;
        private readonly Transform _elementsTransform;
        private readonly Transform _shootbackTransform;
        private readonly Transform _debugTransform;

        public MapTransformProvider(GameContextProvider contextGameProvider)
        {
            _rootTransform = new GameObject("Map").transform;

            _cellTransform = new GameObject("Cells").transform;
            // Passing false keeps the child's local position, rotation and scale at their defaults
            // relative to the root.
            _cellTransform.SetParent(_rootTransform, false);

            _poolTransform = new GameObject("Pool").transform;
            _poolTransform.SetParent(_rootTransform, false);
            _poolTransform.gameObject.SetActive(false);

            _marchTransform = new GameObject("Marches").transform;
            _marchTransform.SetParent(_rootTransform, false);

            _marchLineTransform = new GameObject("MarchLines").transform;
            _marchLineTransform.SetParent(_rootTransform, false);

            _decorTransform = new GameObject("Decor").transform;
            _decorTransform.SetParent(_rootTransform, false);

            _bookmarkTransform = new GameObject("Bookmark").transform;
            _bookmarkTransform.SetParent(_rootTransform, false);

            _backgrounudTransform = new GameObject("Backgrounds").transform;
            // The small negative y offset is set before parenting. Because SetParent is called
            // with false, the offset stays as a local offset under the root.
            _backgrounudTransform.localPosition = new Vector3(0f, -0.01f, 0f);
            _backgrounudTransform.SetParent(_rootTransform, false);

            _skyTransform = new GameObject("Sky").transform;
            _skyTransform.SetParent(_rootTransform, false);

            _snowTransform = new GameObject("Snow").transform;
            _snowTransform.SetParent(_rootTransform, false);

            _rayTransform = new GameObject("Ray").transform;
            _rayTransform.SetParent(_rootTransform, false);

            _windTransform = new GameObject("Wind").transform;
            _windTransform.SetParent(_rootTransform, false);

            _tornadoTransform = new GameObject("Tornado").transform;
            _tornadoTransform.SetParent(_rootTransform, false);

            _allianceHallRegionTransform = new GameObject("AllianceHallRegion").transform;
            _allianceHallRegionTransform.SetParent(_rootTransform, false);

            _elementsTransform = new GameObject("ElementsTransform").transform;
            _elementsTransform.SetParent(_rootTransform, false);

            _shootbackTransform = new GameObject("Shootback").transform;
            _shootbackTransform.SetParent(_rootTransform, false);

            _guiPoolTransform = new GameObject("GUIPool").AddComponent<RectTransform>();
            _guiPoolTransform.SetParent(_rootTransform, false);
            var canvas = _guiPoolTransform.gameObject.AddComponent<Canvas>();
            canvas.enabled = false;

            _debugTransform = new GameObject("Debug").transform;
            _debugTransform.SetParent(_rootTransform, false);

            // Without this, loading another scene would destroy the map root together with every
            // pooled and placed object.
            UnityEngine.Object.DontDestroyOnLoad(_rootTransform.gameObject);

            // Cleanup is tied to the context lifetime rather than Dispose. Destroying the root
            // takes all child containers with it.
            contextGameProvider.Lifetime.AddAction(() =>
            {
                UnityEngine.Object.Destroy(_rootTransform.gameObject);
            });
        }

        public Transform RootTransform
        {
            get { return _rootTransform; }
        }

        public Transform CellTransform
        {
            get { return _cellTransform; }
        }

        public Transform PoolTransform
        {
            get { return _poolTransform; }
        }

        public Transform MarchTransform
        {
            get { return _marchTransform; }
        }

        public Transform MarchLineTransform
        {
            get { return _marchLineTransform; }
        }

        public Transform GuiPoolTransform
        {
            get { return _guiPoolTransform; }
        }

        public Transform DecorTransform
        {
            get { return _decorTransform; }
        }

        public Transform BookmarkTransform
        {
            get { return _bookmarkTransform; }
        }

        public Transform BackgruoundsTransform
        {
            get { return _backgrounudTransform; }
        }

        public Transform SkyTransform
        {
            get { return _skyTransform; }
        }

        public Transform SnowTransform
        {
            get { return _snowTransform; }
        }

        public Transform RayTransform
        {
            get { return _rayTransform; }
        }

        public Transform WindTransform
        {
            get { return _windTransform; }
        }

        public Transform TornadoTransform
        {
            get { return _tornadoTransform; }
        }

        public Transform AllianceHallRegionTransform
        {
            get { return _allianceHallRegionTransform; }
        }

        public Transform ElementsTransform
        {
            get { return _elementsTransform; }
        }

        public Transform ShootBackTransform
        {
            get { return _shootbackTransform; }
        }

        public Transform DebugTransform
        {
            get { return _debugTransform; }
        }

        public void AddToRoot(GameObject go)
        {
            var trans = go.transform;
            // The parent check skips a redundant SetParent when the object is already in place.
            // The same pattern is used in the AddTo methods below.
            if (trans.parent != _rootTransform)
                trans.SetParent(_rootTransform, false);
        }

        public void AddToCell(GameObject go)
        {
            var trans = go.transform;
            if (trans.parent != _cellTransform)
                trans.SetParent(_cellTransform, false);
        }

        public void AddToMarch(GameObject go)
        {
            var trans = go.transform;
            if (trans.parent != _marchTransform)
                trans.SetParent(_marchTransform, false);
        }

        public void AddToMarchLine(GameObject go)
        {
            var trans = go.transform;
            if (trans.parent != _marchLineTransform)
                trans.SetParent(_marchLineTransform, false);
        }

        /// <summary>
        /// Only deactivates the object. It is not moved under the Pool container and keeps its
        /// current parent.
        /// </summary>
        public void AddToPool(GameObject go)
        {
            go.SetActive(false);
        }

        public void AddToGuiPool(GameObject transform)
        {
            transform.SetActive(false);
        }

        /// <summary>
        /// Intentionally empty because the hierarchy is released through the lifetime action
        /// registered in the constructor.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Reactivates the same instance and returns it, so the call can be chained. Nothing is
        /// allocated or reparented.
        /// </summary>
        public GameObject FromPool(GameObject gameObject)
        {
            gameObject.SetActive(true);
            return gameObject;
        }

        public T FromPool<T>(T component) where T : Component
        {
            component.gameObject.SetActive(true);
            return component;
        }
    }
}
