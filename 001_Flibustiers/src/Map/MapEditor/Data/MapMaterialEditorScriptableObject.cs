/*
 * Asset holding a list of material and shader pairings for editing.
 */
using UnityEngine;

namespace Map.MapEditor.Data
{
	[System.Serializable]
	public class MapMaterialEditorScriptableObject : ScriptableObject
	{
		public MapMaterialEditorData[] Datas;
	}
}
