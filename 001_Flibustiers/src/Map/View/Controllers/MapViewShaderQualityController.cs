/*
 * Switches global shader keywords for tree animation and ground climate zones with the Shadows
 * setting, once at start and again on every settings change.
 */
using UnityEngine;

namespace Map.View.Controllers
{
    public class MapViewShaderQualityController : MapViewController
    {
        protected override void Initialize()
        {
            GameContextProvider.SettingsProvider.SubscribeOnChange(LifeTime, UpdateQuality);
            UpdateQuality();
        }

        private void UpdateQuality()
        {
            // Each feature has an ON and an OFF keyword that are always set opposite, so exactly
            // one of each pair is enabled.
            if (GameContextProvider.SettingsProvider.Shadows)
            {
                Shader.EnableKeyword("TREE_ANIMATION_ON");
                Shader.DisableKeyword("TREE_ANIMATION_OFF");
                Shader.EnableKeyword("GROUND_CLIMATZONE_ON");
                Shader.DisableKeyword("GROUND_CLIMATZONE_OFF");
            }
            else
            {
                Shader.DisableKeyword("TREE_ANIMATION_ON");
                Shader.EnableKeyword("TREE_ANIMATION_OFF");
                Shader.DisableKeyword("GROUND_CLIMATZONE_ON");
                Shader.EnableKeyword("GROUND_CLIMATZONE_OFF");
            }
        }
    }
}
