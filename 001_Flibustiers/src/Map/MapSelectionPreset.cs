/*
 * Stores grid and selection textures with a grid alpha and a selection offset, and publishes them
 * as global shader values. Apply sets all four, while SetGridAlpha and SetSelectionOffset change
 * one value at runtime without touching the textures.
 */
using UnityEngine;

namespace Map
{
    public class MapSelectionPreset : ScriptableObject
    {
        public Texture2D GridTexture;
        public Texture2D SelectionTexture;
        [Range(0, 1)]
        public float GridAlpha;
        public Vector4 SelectionOffset;

        /// <summary>
        /// Writes only the global; the GridAlpha field keeps its stored value.
        /// </summary>
        public void SetGridAlpha(float value)
        {
            Shader.SetGlobalFloat("_GLOBAL_MAP_GRID_ALPHA", value);            
        }

        public void SetSelectionOffset(Vector4 offset)
        {
            Shader.SetGlobalVector("_GLOBAL_MAP_SELECTION_OFFSET", offset);
        }

        public void Apply()
        {
            Shader.SetGlobalTexture("_GLOBAL_MAP_GRID_TEXTURE", GridTexture);
            Shader.SetGlobalTexture("_GLOBAL_MAP_SELECTION_TEXTURE", SelectionTexture);
            SetGridAlpha(GridAlpha);
            SetSelectionOffset(SelectionOffset);
        }
    }
}
