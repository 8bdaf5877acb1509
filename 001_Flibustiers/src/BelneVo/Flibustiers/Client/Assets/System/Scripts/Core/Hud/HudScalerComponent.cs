/*
 * Sets the CanvasScaler's width/height match from the screen aspect ratio once, in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
    [RequireComponent(typeof(CanvasScaler))]
    public class HudScalerComponent : MonoBehaviour
    {
        public CanvasScaler Scaler;
        public bool EditorOnUpdate;
        

        private void Awake()
        {
            if (Scaler == null) Scaler = GetComponent<CanvasScaler>();
            UpdateScaler();
        }
        
        private void UpdateScaler()
        {
            float WIDTH_DIVIDE_HEIGHT_TABLET = 1125f / 2436f;
            float WIDTH_DIVIDE_HEIGHT_SCREEN = Scaler.referenceResolution.x / Scaler.referenceResolution.y;
            float WIDTH_DIVIDE_HEIGHT_CURRENT = (float)Screen.width / Screen.height;
            // The width/height ratio is clamped between 1125/2436 and the reference ratio, then
            // mapped linearly to 0..1, so the narrowest screens match width (0) and screens at or
            // above the reference ratio match height (1). For example, a reference of 1080×1920
            // (0.5625) and a 1080×2160 screen (0.5) give (0.5−0.4618)/(0.5625−0.4618) ≈ 0.38.
            float WIDTH_DIVIDE_HEIGHT_CLAMP = Mathf.Clamp(WIDTH_DIVIDE_HEIGHT_CURRENT, WIDTH_DIVIDE_HEIGHT_TABLET, WIDTH_DIVIDE_HEIGHT_SCREEN);
            float WIDTH_DELTA_FROM_MIN = WIDTH_DIVIDE_HEIGHT_CLAMP - WIDTH_DIVIDE_HEIGHT_TABLET;
            float WIDTH_DELTA_FULL = WIDTH_DIVIDE_HEIGHT_SCREEN - WIDTH_DIVIDE_HEIGHT_TABLET;
            
            Scaler.matchWidthOrHeight = Mathf.Lerp(0, 1, WIDTH_DELTA_FROM_MIN / WIDTH_DELTA_FULL);
        }
    }
}
