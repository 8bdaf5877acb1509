namespace UnityEngine
{
    /// <summary>
    /// Hands out the shared prefab handle of a named prefab.
    /// </summary>
    public interface IPrefabProvider
    {
        AsyncPrefab GetPrefab(string prefabName);
    }
}
