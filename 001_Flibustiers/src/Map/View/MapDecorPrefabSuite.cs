/*
 * Named group of decor prefabs that turns each non-null prefab into a brush entry holding a path
 * string and its offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Map.MapEditor;
using Map.View;
using Map.View.Components;

namespace Map.View
{
	[Serializable]
	public class MapDecorPrefabSuite
	{
		public string Name = "Suite";
		public MapDecorComponent[] Prefabs;

		public BrushPrefab[] GetPrefabs()
		{
			string resources = "Resources";

			List<BrushPrefab> prefabs = new List<BrushPrefab>();
			{
				foreach(var prefab in Prefabs)
				{
					if (prefab != null)
					{
						string path = GetAssetPath(prefab);
						// For example, "Resources/Decor/Rock.prefab" has "Resources" at index 0.
						// Removal leaves "/Decor/Rock.prefab", the extension is dropped, and
						// trimming gives "Decor/Rock". Text without "Resources" is kept whole.
						int resourcesLength = path.LastIndexOf(resources);
						if (resourcesLength != -1) { path = path.Remove(0, resourcesLength + resources.Length); }
						path = path.Replace(".prefab", string.Empty);
						path = path.Trim('/', '\\', ' ');
						// A prefab with null offsets gets a single default point.
						prefabs.Add(new BrushPrefab { Path = path, Offsets = prefab.Offsets != null ? prefab.Offsets.ToArray() : new Point[] { default(Point) } });
					}
				}
			}
			return prefabs.ToArray();
		}

		static string GetAssetPath(UnityEngine.Object value)
		{
			return value.name;
		}
    }
}
