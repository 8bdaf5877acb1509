/*
 * Node graph asset type for the map editor, plus a marker type for ports.
 */
using System;
using UnityEngine;
using XNode;

namespace MapEditor
{
	[CreateAssetMenu]
	public class MapEditorGraph : NodeGraph
	{
	}

	[Serializable]
	public class AnyType
	{
		public static readonly AnyType Default = new AnyType();
	}
}
