/*
 * Drags the camera so a grabbed world point follows the finger. Each drag call compares its anchor
 * with the stored press point: a new anchor is only stored, and later calls with the same anchor
 * shift the camera.
 */
using UnityEngine;

namespace PiratesCity
{
	internal class CameraMover : CameraBase, ICamMoving
	{
		private int _previosTouchCount;

		private int _previousFingerID;

		private Vector3 _fingerDelta;

		private Vector3 _tempVector3;

		private RaycastHit _currentHit;

		public CameraMover(Camera camera, GlobalInputController inputManager, Location currentLocation)
		{
			this.camera = camera;
			this.inputManager = inputManager;
			this.currentLocation = currentLocation;
			cameraTransform = camera.transform;
			GetLocationValue();
			BoundaryChanged();
		}

		public void MovingHandler(Vector3 targetPoint, Vector3 currentPoint)
		{
			MovigHandler(targetPoint, currentPoint);
		}

		public void ResetCondition()
		{
			_pressPosition = null;
		}

		private void BoundaryChanged()
		{
			GetLocationValue();
		}

		private void MovigHandler(Vector3 targetPoint, Vector3 currentPoint)
		{
			if (!_pressPosition.HasValue || _pressPosition != targetPoint)
			{
				ResetCondition();
			}
			if (!_pressPosition.HasValue)
			{
				_pressPosition = targetPoint;
				return;
			}
			if (!_pressPosition.HasValue)
			{
				return;
			}
			// Moves horizontally, opposite to the finger's offset: press (0,0,0) and current
			// (2,5,1) move the camera by (-2,0,-1).
			_tempVector3 = currentPoint - _pressPosition.Value;
			_tempVector3.y = 0f;
			_tempVector3 *= -1f;
			MoveCamToPoint(cameraTransform.position + _tempVector3);
		}
	}
}
