/*
 * Exposes Unity's built-in white and black textures and an inspector-assigned texture as output
 * ports. Each request is answered by matching the port's field name.
 */
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using XNode;

namespace MapEditor.Utils
{
	public class TextureNode : MapEditorNode
	{
		[Output(ShowBackingValue.Never)] public Texture2D White;
		[Output(ShowBackingValue.Never)] public Texture2D Black;
		[Output(ShowBackingValue.Always)] public Texture2D Texture;
		
		protected override void Init()
		{
			CanExecute = false;
		}

		protected override object GetPortValue(NodePort port)
		{
			// Every evaluation also copies the built-in textures into the White and Black fields.
			// An unknown port name yields null.
			White = Texture2D.whiteTexture;
			Black = Texture2D.blackTexture;
			switch (port.fieldName)
			{
				case "White": return Texture2D.whiteTexture;
				case "Black": return Texture2D.blackTexture;
				case "Texture": return Texture;
				default: return null;
			}
		}
	}
}
