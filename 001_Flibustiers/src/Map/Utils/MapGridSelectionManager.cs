/*
 * Sets the map grid texture, selection texture, grid alpha and selection offset as global shader
 * properties. Any shader that declares these names reads them, and each value stays until it is
 * set again.
 */
using UnityEngine;

namespace Map.Utils
{
    public class MapGridSelectionManager
    {
        public static void SetGridTexture(Texture2D texture)
        {
            Shader.SetGlobalTexture("_GLOBAL_MAP_GRID_TEXTURE", texture);
        }

        public static void SetSelectionTexture(Texture2D texture)
        {
            Shader.SetGlobalTexture("_GLOBAL_MAP_SELECTION_TEXTURE", texture);
        }

        public static void SetGridAlpha(float value)
        {
            Shader.SetGlobalFloat("_GLOBAL_MAP_GRID_ALPHA", value);
        }

        public static void SetSelectionOffset(Vector4 offset)
        {
            Shader.SetGlobalVector("_GLOBAL_MAP_SELECTION_OFFSET", offset);
        }
    }
}
