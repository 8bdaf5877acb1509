/*
 * Sets up the editor map when the component wakes. Awake creates the brush provider and a
 * dispatcher component, builds the map through Create, then publishes the component through
 * Instance and Initialized. Calling Create again rebuilds the map at a new size and disposes the
 * previous manager first.
 */
using Map.Managers;
using Map.MapEditor;
using Map.Objects;
using Map.Utils;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityTools.Threading;

namespace Map
{
	public class MapEditorStartBehaviour : MonoBehaviour
	{
		[SerializeField] private MapPrefabsSaveData _prefabs;
		[SerializeField] private global::MapEditor.MapEditorGraph _graph;
		private MapManager _manager;
		private MapKingdomManager _kingdom;
		private MapUnityBrushProvider _brushProvider;
		private UnityDispatcher _dispatcher;
		/// <summary>
		/// Defaults to 512 by 1024 and can be changed in the inspector.
		/// </summary>
		[SerializeField] private MapSize _size = new MapSize(512, 1024);

		public MapPrefabsSaveData Prefabs => _prefabs;
		public MapUnityBrushProvider Brush => _brushProvider;
		public MapKingdomManager Kingdom => _kingdom;
		public global::MapEditor.MapEditorGraph Graph => _graph;

		public static MapEditorStartBehaviour Instance { get; private set; }
		public static bool Initialized { get; private set; }

		private void Awake()
		{
			_brushProvider = new MapUnityBrushProvider();
			_dispatcher = gameObject.AddComponent<UnityDispatcher>();
			// Instance is set only after Create returns, so code running during the first build
			// does not yet see this component as Instance.
			Create(_size);
			Initialized = true;
			Instance = this;
		}

		public void Create(MapSize size)
		{
			if (_manager != null)
			{
				_manager.Dispose();
			}

			var context = new MapEditorContextProvider(_dispatcher, size);
			// A new tick component is added on every call to Create.
			context.Map(gameObject.AddComponent<MapUnityTickBehaviour>());
			context.Map(_brushProvider);
			_manager = new MapManager(context);
			_manager.Context.Initialize(default(KingdomId), new KingdomLocation());
			_kingdom = _manager.Context.GetKingdom(default(KingdomId));
			_manager.View.Load(0);
			// Assigned last, after the kingdom is initialized and the view is loaded.
			_brushProvider.MapManager = _manager;
		}
	}
}
