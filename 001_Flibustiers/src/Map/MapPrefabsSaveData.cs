/*
 * Asset holding the decor prefab suites available to the map.
 */
using Map.MapEditor.Data;
using Map.View;
using UnityEngine;

namespace Map
{
	public class MapPrefabsSaveData : ScriptableObject
	{
		public MapDecorPrefabSuite[] Suites;
    }
}
