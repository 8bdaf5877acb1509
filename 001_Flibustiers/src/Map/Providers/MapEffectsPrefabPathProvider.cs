/*
 * Returns fixed resource paths for map effect prefabs. Only the bird prefab varies, chosen by the
 * GPU shader level read once at construction.
 */
using Map.Utils;
using UnityEngine;

namespace Map.Providers
{
    public class MapEffectsPrefabPathProvider
    {
        private readonly int _shaderLevel;

        public MapEffectsPrefabPathProvider(GameContextProvider gameProvider)
        {
            // Unity reports shader model 3.0 as 30, so any lower level selects the other bird
            // prefab.
            _shaderLevel = SystemInfo.graphicsShaderLevel;
        }

        public string GetSkyBirdPrefabPath()
        {
            return _shaderLevel >= 30 ? "Prefabs/Sky/Birds" : "Prefabs/Sky/BirdsSlowpoke";
        }

        public string GetSkyCloudPrefabPath()
        {
            return "Prefabs/Sky/Cloud";
        }

        public string GetSnowPrefabPath()
        {
            return "Prefabs/Weather/Snow";
        }
        
        public string GetRayPrefabPath()
        {
            return "Prefabs/Weather/Rays";
        }

        public string GetWindPrefabPath()
        {
            return "Prefabs/Weather/Wind";
        }

        public string GetTornadoPrefabPath()
        {
            return "Prefabs/Weather/Tornado";
        }

        public string GetSwordsPrefabPath()
        {
            // This path and the active-deposit path below are bare names without the Prefabs
            // folder prefix the others use.
            return "element_swords";
        }

        public string GetActiveDepositPrefabPath()
        {
            return "element_active_deposit";
        }

        public string GetShootbackPrefabPath()
        {
            return "Prefabs/Effects/Shootback";
        }

        public string GetUserNPCEffectPrefab()
        {
            return "Prefabs/Effects/UserNPCEffect";
        }
    }
}
