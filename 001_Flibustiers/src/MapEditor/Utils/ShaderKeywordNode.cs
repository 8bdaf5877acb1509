/*
 * On evaluation, switches off every global shader keyword named in MapShaderKeywords and then
 * switches on the one chosen in Type, so exactly one of them stays enabled. It returns a fresh
 * AnyType so that further nodes can chain after it.
 */
using Map;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using XNode;

namespace MapEditor.Utils
{
	public class ShaderKeywordNode : MapEditorNode
	{
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;
		[Output(ShowBackingValue.Never)] public AnyType Next;

		public MapShaderKeywords Type;
		
		protected override object GetPortValue(NodePort port)
		{
			var prev = GetInputValues<object>("Prev");
			
			var allKeywords = global::System.Enum.GetNames(typeof(MapShaderKeywords));
			foreach (var keyword  in allKeywords)
			{
				Shader.DisableKeyword(keyword);
			}
			
			// This has to follow the disable loop, or the loop would switch the chosen keyword off
			// again.
			Shader.EnableKeyword(Type.ToString());
			
			return new AnyType();
		}
	}
}
