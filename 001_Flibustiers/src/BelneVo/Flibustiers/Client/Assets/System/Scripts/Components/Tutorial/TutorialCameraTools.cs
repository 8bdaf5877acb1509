/*
 * Moves the city camera for tutorial steps through the MobileTouchCamera taken from the city
 * viewport in the constructor, so Game.CityRoot must be ready when the object is created.
 */
namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    using global::System;
    using global::Flibustiers.Client.Assets.System.Core;
    using BitBenderGames;
    using UnityEngine;

    public class TutorialCameraTools
    {
        private MobileTouchCamera _touchCamera;

        private Action _onFinishAction;
    
        public TutorialCameraTools()
        {
            this._touchCamera = Game.CityRoot.Viewport.GetComponent<MobileTouchCamera>();
        }
		
    
        public void MoveToPosition(Vector3 targetPosition, Action OnFinishAction)
        {
            // The callback is scheduled on the game timeline for the same 1 second as the move,
            // not tied to the move's own completion.
            this._touchCamera.MoveTo(targetPosition, 1f);
            Game.Timeline.AddAction(() => { OnFinishAction(); }, 1f);
        }

        private void SetCameraPosition(Vector3 value)
        {
            this._touchCamera.Transform.position = this._touchCamera.GetClampToBoundaries(value, false);
        }

        private void OnOrtoSizeChange(float value)
        {
            this._touchCamera.CamZoom = value;
        }
    }
}
