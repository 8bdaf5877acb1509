/*
 * Switches the map's global shader mode. It disables the four debug keywords and then enables the
 * keyword named by the given enum value. Enabling must come last, otherwise a value that is one of
 * the four would be switched off again.
 */
using Map;
using UnityEngine;

namespace Map
{
    public class MapShaderKeywordsUtils
    {
        public static void Set(MapShaderKeywords keywords)
        {
            Shader.DisableKeyword(MapShaderKeywords.MAP_DEBUG_OFF.ToString());
            Shader.DisableKeyword(MapShaderKeywords.MAP_DEBUG_ON.ToString());
            Shader.DisableKeyword(MapShaderKeywords.DEBUG_VERTEX_COLOR.ToString());
            Shader.DisableKeyword(MapShaderKeywords.MAP_DEBUG_WATER_ONLY.ToString());

            Shader.EnableKeyword(keywords.ToString());
        }
    }
}
