using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
	public class SafeAreaScaler : MonoBehaviour
	{
		[SerializeField] private Camera _camera;
		
		public static bool SafeAreaIsEnable
		{
			// Treats the safe area as active only when it differs from the full screen height by
			// more than 50 pixels, so small insets are ignored.
			get { return Mathf.Abs(SafeArea.height - Screen.height) > 50f; }
		}
		
		public static Rect SafeArea
		{
			get { return Screen.safeArea; }
		}
		
		private void Awake()
		{
			if (_camera == null)
			{
				_camera = GetComponent<Camera>();
			}

			Init();
		}

		private void Init()
		{
			if (!SafeAreaIsEnable)
			{
				return;
			}

			Rect newRect;
			
			newRect = new Rect();
			newRect.x = 0;
			// Camera.rect is normalised, so the full width is 1 while y and height
			// are fractions; for a 2436-high screen with a 2202 safe height the height becomes
			// about 0.904.
			newRect.width = 1f;
			newRect.y = SafeArea.yMin/Screen.height;
			newRect.height = SafeArea.height/Screen.height;
			
			_camera.rect = newRect;
		}
	}
}
