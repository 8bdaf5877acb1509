/*
 * Asset storing a grid's width, height and its decor cell array.
 */
using UnityEngine;
using Map.Objects;

namespace Map
{
	[System.Serializable]
	public class MapGridSaveData : ScriptableObject
	{
		public int Width;
		public int Height;
		public DecorCell[] Cells;
	}
}
