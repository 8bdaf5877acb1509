/*
 * Holds an array of points together with an array of brush prefabs and has no behaviour of its
 * own.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Map.MapEditor
{
	public class MapFillData
	{
		public Point[] Points;
		public BrushPrefab[] Prefabs;
	}
}
