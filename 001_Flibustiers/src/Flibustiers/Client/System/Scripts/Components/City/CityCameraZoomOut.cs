/*
 * Resets the city camera whenever the game manager reports a state change. It moves the camera to
 * the origin and sets zoom to CamZoomMax, or 90 percent of it on the PC version. The listener is
 * tied to a lifetime that OnDestroy terminates.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;


namespace Flibustiers.Client.System.Scripts.Components.City
{
    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using BelneVo.Flibustiers.Common.Api;

    using UnityEngine;
    using UnityEngine.EventSystems;

    using Utils;


    public class CityCameraZoomOut : MonoBehaviour
    {
        [SerializeField]
        private BitBenderGames.MobileTouchCamera _touchCamera;

        private LifetimeDefinition _lifetimeDefinition;

        private void Awake()
        {
            // A named lifetime under the eternal one, so the state listener ends only when
            // OnDestroy terminates it.
            this._lifetimeDefinition = Lifetimes.Define(EternalLifetime.Instance, "CityCameraZoomOut");
            Game.Manager.ListenStateChanged(this._lifetimeDefinition.Lifetime, this.DoZoom);
        }

        private void OnDestroy()
        {
            this._lifetimeDefinition.Terminate();
        }

        private void DoZoom()
        {
            _touchCamera.MoveToPosition(Vector3.zero, true);

            var value = _touchCamera.CamZoomMax;
            if (Game.IsPCVersion)
            {
                // Example: CamZoomMax 20 gives zoom 18 on PC and 20 elsewhere.
                value *= 0.9f;
            }

            _touchCamera.CamZoom = value;
        }
    }
}
