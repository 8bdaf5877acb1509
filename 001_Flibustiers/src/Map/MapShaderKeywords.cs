namespace Map
{
    /// <summary>
    /// The map shader's global debug keywords; the names are the shader's keyword names.
    /// </summary>
    public enum MapShaderKeywords
    {
        MAP_DEBUG_OFF,
        MAP_DEBUG_ON,
        DEBUG_VERTEX_COLOR,
        MAP_DEBUG_WATER_ONLY
    }
}
