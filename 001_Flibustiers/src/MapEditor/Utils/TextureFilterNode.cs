/*
 * Packs the texture, target colour, converter and tuning settings into a TextureMaskActionData
 * with action type None. It then passes that request to the brush's RequestCells and returns
 * whatever that call produces. Texture and Color fall back to their fields when unconnected.
 */
using System;
using Map.Converters;
using Map.MapEditor;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using XNode;

namespace MapEditor.Utils
{
    [Serializable]
    public class TextureFilterNode : MapEditorNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public AnyType Prev;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Map.Converters.AbstractWorldToPointConverter Converter;
        
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Texture2D Texture;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Override)] public Color Color;
        [Output(ShowBackingValue.Never)] public Point[] Next;

        [Range(0f,1f)] public float Threashold;


        /// <summary>
        /// Limited to 1..100 in the inspector and defaults to 1.
        /// </summary>
        [Range(1, 100)] public float Accuracy = 1f;
        public TextureMaskEqualsType EqualsType;
        [Range(0f, 1f)] public float EqualsPercent;
        public bool ShowProgress;

        protected override void Init()
        {
            CanExecute = false;
        }

        protected override object GetPortValue(NodePort port)
        {
            var prev = GetInputValues<object>("Prev", new object[0]);
            var texture = GetInputValue("Texture", Texture);
            // Uses the connected converter, or the inspector value when nothing is connected.
            var converter = GetInputValue("Converter", Converter);
            var colorRequest = new TextureMaskActionData(
                TextureMaskActionType.None, 
                texture, 
                GetInputValue(nameof(Color), Color))
            {
                Converter = converter,
                Accuracy = Accuracy,
                EqualsPercent = EqualsPercent,
                EqualsType = EqualsType,
                Threashold = Threashold,
                ShowProgress = ShowProgress
            };

            // Every read of this output issues a new request, which repeats the cell search.
            return EditorStartBehaviour.Brush.RequestCells(colorRequest);
        }
    }
}
