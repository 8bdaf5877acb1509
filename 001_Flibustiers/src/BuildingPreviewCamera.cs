/*
 * Previews one city cell through its own camera, which renders into a UI render texture, flies in
 * toward the building and makes the cell's materials pulse. Show clears any earlier preview, adds
 * a temporary building on an empty cell, starts the glow and moves the camera. Hide reverses all
 * of it, and it also runs when the UI closes or the general info tab closes.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.City;
using Flibustiers.Client.System.Scripts.Components.City;
using DG.Tweening;
using UnityEngine;
using Utils;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class BuildingPreviewCamera : MonoBehaviour
{
   [SerializeField] private Camera _camera;
   [SerializeField] private BuildingPreviewPreset _previewSettings;

   private CityBuilding _fakeBuilding;
   private PlaceComponent _fakePlace;
   private PlaceComponent _currentPlace;

   private BuildingType _currentBuildingType;

   private Tween _lightTween;

   /// <summary>
   /// The camera stays off until Show; the subscription lasts for the whole game lifetime.
   /// </summary>
   private void Awake()
   {
      _camera.enabled = false;
      _camera.targetTexture = Resources.Load<RenderTexture>("UIPrefabs/BuildingInfo/Info_Upgrade_RenderBuilding");
      Game.UI.Manager.SubscribeOnUIAction(Game.Lifetime, OnUIAction);
   }

   private void OnUIAction(UIActionKind action, object obj)
   {
      if (action == UIActionKind.UIClosed)
      {
         Hide();
      }
      else if (action == UIActionKind.TabClosed && obj is GeneralInfoTab)
      {
         Hide();
      }
   }

   public void Show(CityCellId cityCellId, BuildingType building)
   {
      // Hide runs while _currentPlace still holds the previous cell, so that cell's glow is reset
      // and its temporary building removed before the new cell is taken.
      Hide();
      _camera.enabled = true;

      _currentPlace = Game.CityRoot.GetPlaceComponent(cityCellId.Id);

      // Only an empty cell gets a temporary level 1 building, so there is something to frame; its
      // spot marker is hidden meanwhile.
      if (Game.State.City.GetCell(cityCellId).State == BuildingCellState.Empty)
      {
         _fakeBuilding = Game.CityRoot.CreateFakeBuilding(building, 1, _currentPlace);
         _fakePlace = Game.CityRoot.GetPlaceComponent(cityCellId.Id);
         _fakePlace.HideSpot();
      }

      SetHightLightState(true);

      SetCameraPosition(_currentPlace.transform.position, building);
   }

   /// <summary>
   /// The camera sits on a line from the target, tilted like the city touch camera. At a 30° tilt
   /// the unit direction is (0, 0.5, -0.866), and with distance 25 the end is target + (0, 12.5,
   /// -21.65). The start lies 12 units further out on the same line, so the camera glides in over
   /// 0.8 s.
   /// </summary>
   private void SetCameraPosition(Vector3 targetPosition, BuildingType building)
   {
      var previewSettings = _previewSettings.GetPreviewSettings(building);

      targetPosition += previewSettings.deltaPosition;

      float angle = Game.CityRoot.TouchCamera.transform.localEulerAngles.x;
      float angleInRadians = Mathf.PI * angle / 180;

      Vector3 cameraDirection = targetPosition;
      cameraDirection.z -= Mathf.Cos(angleInRadians);
      cameraDirection.y += Mathf.Sin(angleInRadians);

      Vector3 normalVector = (cameraDirection - targetPosition).normalized;

      Vector3 endPosition = targetPosition + normalVector * previewSettings.distance;
      Vector3 startPosition = targetPosition + normalVector * (previewSettings.distance + 12f);

      transform.DOKill();
      transform.position = startPosition;
      transform.DOMove(endPosition, 0.8f);
   }

   public void Hide()
   {
      transform.DOKill();

      SetHightLightState(false);

      _camera.enabled = false;

      if (_fakePlace != null)
      {
         _fakePlace.ShowSpot();
         _fakePlace = null;
      }

      _fakeBuilding?.Dispose();


      if (_fakeBuilding != null && _fakeBuilding.BuildingComponent != null)
      {
         DestroyImmediate(_fakeBuilding.BuildingComponent.gameObject);
         _fakeBuilding = null;
      }
   }

   /// <summary>
   /// Gathers every shared material under the current place that has _Light. Enabling loops that
   /// value between 1 and 1.5 every 2 s; disabling kills the loop and writes 1 back. Because these
   /// are shared materials, every renderer that uses them changes too.
   /// </summary>
   private void SetHightLightState(bool enable)
   {
      const string LightProperty = "_Light";

      if (_currentPlace == null)
      {
         return;
      }

      var meshRenderers = new List<MeshRenderer>();
      var materials = new List<Material>();

      _currentPlace.GetComponentsInChildren(meshRenderers);

      foreach (var meshRenderer in meshRenderers)
      {
         var sharedMaterials = ListPool<Material>.Pop();

         meshRenderer.GetSharedMaterials(sharedMaterials);
   
         for (var index = 0; index < sharedMaterials.Count; index++)
         {
            var material = sharedMaterials[index];
   
            if (material != null && material.HasProperty(LightProperty))
            {
               materials.Add(material);
            }
         }
      }

      if (enable)
      {
         var light = 1f;

         _lightTween = DOTween
            .To(() => light,
               newLight =>
               {
                  light = newLight;

                  materials.ForEach(i => i.SetFloat(LightProperty, newLight));
               },
               1.5f,
               2f)
            .SetLoops(-1, LoopType.Yoyo);
      }
      else
      {
         _lightTween.Kill();

         materials.ForEach(i => i.SetFloat(LightProperty, 1.0f));
      }
   }
   
}
