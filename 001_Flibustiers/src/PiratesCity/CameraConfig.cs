/*
 * Compile-time tuning constants for the city camera: field of view and tilt ranges, height limits,
 * zoom and move speeds, and touch thresholds, all read directly as CameraConfig members.
 */
namespace PiratesCity
{
    public class CameraConfig
    {
        //Field Of View---------------------------
        public const float DefaultCamFieldView = 20f;
        /// <summary>
        /// Min and Max refer to camera height, not size: CameraBase uses 48 at MinCamPosY and 20 at
        /// MaxCamPosY, so the view narrows as the camera rises.
        /// </summary>
        public const float MinFOV = 48f;
        public const float MaxFOV = 20f;
        public const float BattleFOV = 48f;

        /// <summary>
        /// Tilt follows the same height mapping, from 45 degrees at the lowest height down to 30 at
        /// the top.
        /// </summary>
        public const float MinXAngle = 45f;
        public const float MaxXAngle = 30f;
        public const float BattleXAngle = 55f;


        //Angle by Y axes on different camera height---------------------------
        public const float MaxYAngle = 0f;
        /// <summary>
        /// Both Y angles are 0, so CameraBase's heading blend runs between 0 and 0.
        /// </summary>
        public const float MinYAngle = 0f;
        public const float BattleYAngle = -9f;
        //camera posY---------------------------
        public const float MinCamPosY = 20f;
        //camera posY
        public const float MinDefaultCamY = 25f;
        /// <summary>
        /// MinCamPosY to MaxCamPosY is the 20 to 190 span over which CameraBase normalizes height.
        /// MinDefaultCamY plus one sets its AutoDownCamera threshold.
        /// </summary>
        public const float MaxCamPosY = 190f;
        public const float FightMaxCamPosY = 60f;
        public const float ShowNewBuildingHeight = 50f;
        public const float MaxTakeFocusHeight = 230f;
        public const float TakeFocusStartHeight = 150f;
        public const float TakeFocusHeight = 170f;
        public const float TakeFocusHeightTutorial = 90.5f;

        //touch conditions---------------------------
        //scrolling zooming speed
        public const float DoubleTapZoomingSpeed = 300f;
        public const float ScrollZoomingSpeed = 80f;
        /// <summary>
        /// CameraBase's ZoomingMinHandler raises the camera by half of this iOS value, 0.75 units.
        /// </summary>
        public const float PinchZoomingSpeed_IOS = 1.5f;
        public const float PinchZoomingSpeed_Android = 1.5f;

        public const float BackWardZoomingSpeed_Standalone = 0.16000001f;
        public const float BackWardZoomingSpeed_IOS = 0.75f;
        public const float BackWardZoomingSpeed_Android = 0.75f;

        private const float backWardZoomingSpeedFactor_Standalone = 0.002f;
        private const float backWardZoomingSpeedFactor_IOS = 0.5f;
        private const float backWardZoomingSpeedFactor_Android = 0.5f;
        public const float CameraMovingSpeed_IOS = 1f;
        public const float CameraMovingSpeed_Android = 1f;

        public const float FreeFlyCamSpeed = 1.5f;
        public const float FreeFlyCamDistanceFactor = 10f;
        //animate moving conditions---------------------------
        public const float OnLoadSpeed = 5;
        public const float OnTapSpeed = 7;
        public const float TakeFocusMovingSpeed = 2;
        public const float ScrollDelayTime = 2;
        //touch conditions---------------------------
        public const float iOSThreshold = 0.5f;
        public const float androidThreshold = 0.3f;

    }
}
