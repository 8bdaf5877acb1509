/*
 * Picks a Low, Medium or High quality tier for the device from its reported memory, its platform
 * and the longer side of its screen.
 */
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Core
{
    public class QualityManager
    {
        public static QualityLevel DeviceLevel
        {
            get
            {
                // A memory size of zero or less is treated as a capable device.
                if (SystemInfo.systemMemorySize <= 0) return QualityLevel.High;

                var sizeScore = Screen.width > Screen.height ? Screen.width : Screen.height;

                if (Application.platform == RuntimePlatform.WebGLPlayer) return QualityLevel.High;

                if (SystemInfo.systemMemorySize <= 1400) return QualityLevel.Low;

                // Only non-iPhone devices can reach Medium on screen size alone; an Android device
                // with 2048 MB at 1280x720 gets sizeScore 1280 and lands here.
                if (SystemInfo.systemMemorySize <= 1900 && (Application.platform != RuntimePlatform.IPhonePlayer || sizeScore < 1136) ||
                    sizeScore <= 1280 && Application.platform != RuntimePlatform.IPhonePlayer) return QualityLevel.Medium;

                return QualityLevel.High;
            }
        }
    }
}
