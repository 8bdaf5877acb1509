/*
 * Holds inspector-editable ground material settings (sand, noise, grass and blend textures,
 * colors, scales and overlay factors) and, on Apply, pushes them into global shader properties so
 * every shader reading those names sees the same values. Nothing reaches the shaders until Apply
 * is called, and a later Apply from any preset overwrites the earlier globals.
 */
using System;
using UnityEngine;

namespace Map
{
    public class MapGroundPreset : ScriptableObject
    {        
        [Header("Sand")]
        public Texture2D SandTexture;
        public Color SandColor;
        public Vector2 SandScale = new Vector2(7, 7);
        [Range(0, 1)]
        public float SandOverlay = 0.91f;

        [Header("Noise")]
        public Texture2D NoiseTexture;
        public Vector2 NoiseXChannelScale = new Vector2(15, 15);
        public Vector2 NoiseYChannelScale = new Vector2(17, 17);

        [Header("Grass")]
        public Texture2D GrassTexture;
        public Texture2D BlendTexture;
        public Color GrassColor;
        public Color BlendColor;
        [Range(0, 1)]
        public float GrassSandOverlay = 0.91f;
        [Range(0, 1)]
        public float BlendSandOverlay = 0.91f;
        [Tooltip("width, height, alpha")]
        public Vector3 GrassWHA = new Vector3(2f, 2f, 0.670f);
        public Vector2 GrassColorPowerContrast = new Vector2(2.290f, 36.1f); 
        public Vector2 BlendColorPowerContrast = new Vector2(3.75f, 26.7f);

        public void Apply()
        {
            Shader.SetGlobalTexture("_GLOBAL_GROUND_SAND_TEXTURE", SandTexture);
            Shader.SetGlobalColor("_GLOBAL_GROUND_SAND_COLOR", SandColor);
            // GrassSandOverlay rides in the w slot of the sand vector rather than in a property of
            // its own, so shaders must read it from there.
            Shader.SetGlobalVector("_GLOBAL_GROUND_SAND_SCALEXY_OVERLAY", new Vector4(SandScale.x, SandScale.y, SandOverlay, GrassSandOverlay));

            Shader.SetGlobalTexture("_GLOBAL_GROUND_NOISE_TEXTURE", NoiseTexture);
            Shader.SetGlobalVector("_GLOBAL_GROUND_NOISEX_SCALE_NOISEY_SCALE", new Vector4(NoiseXChannelScale.x, NoiseXChannelScale.y, NoiseYChannelScale.x, NoiseYChannelScale.y));

            Shader.SetGlobalTexture("_GLOBAL_GROUND_GRASS_TEXTURE", GrassTexture);
            Shader.SetGlobalTexture("_GLOBAL_GROUND_BLEND_TEXTURE", BlendTexture);
            Shader.SetGlobalVector("_GLOBAL_GROUND_GRASS_WIDHT_HEIGHT_ALPHA_BLENDOVERLAY", new Vector4(GrassWHA.x, GrassWHA.y, GrassWHA.z, BlendSandOverlay));
            Shader.SetGlobalColor("_GLOBAL_GROUND_GRASS_COLOR", GrassColor);
            Shader.SetGlobalColor("_GLOBAL_GROUND_BLEND_COLOR", BlendColor);
            // Packs grass power and contrast in x and y, and blend power and contrast in z and w.
            Shader.SetGlobalVector("_GLOBAL_GROUND_GRASSPOWERCONTRASN_BLENDPOWERCONTRAST", new Vector4(GrassColorPowerContrast.x, GrassColorPowerContrast.y, BlendColorPowerContrast.x, BlendColorPowerContrast.y));
        }
    }
}
