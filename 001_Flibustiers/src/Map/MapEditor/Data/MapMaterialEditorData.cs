/*
 * Pairs a material with a default shader and a snapshot shader.
 */
using System;
using UnityEngine;

namespace Map.MapEditor.Data
{
	[Serializable]
	public class MapMaterialEditorData
	{
		public Material Material;
		public Shader DefaultShader;
		public Shader SnapshotShader;
	}
}
