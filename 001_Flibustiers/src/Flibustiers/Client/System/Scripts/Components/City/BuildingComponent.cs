/*
 * A clickable city building that flashes its materials and then reports the click. A click is
 * ignored when the building's city button is Inactive, within 1.5 seconds of the last accepted
 * click, or while a UI controller is active. Otherwise it gathers per-renderer material instances
 * that have a _Light property, and Update raises and lowers that property over LightTime. After
 * the same LightTime in real time, a coroutine plays the click sound and fires the click signal.
 * Disabling resets the light to 1. Separately, barracks show a sword animation whenever the user
 * army has trainings, refreshed on army changes and once at the end of the first frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Audio;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace Flibustiers.Client.System.Scripts.Components.City
{
    public class BuildingComponent : MonoBehaviour, IPointerClickHandler, IHintInfo
    {
        public BuildingType BuildingType;

        [SerializeField] private AudioItemProp _clickItem;

        [SerializeField] private Transform _levelIconPoint;
        [SerializeField] private Vector3 _hammerPivot;
        [SerializeField] private AsyncPrefabInstance _asyncPrefab;

        private Signal _onClick;

        public int Order { get; set; }

        public float YPosition
        {
            get { return _transform.localPosition.y; }
        }

        public Transform LevelIconPoint
        {
            get { return _levelIconPoint; }
        }

        public Vector3 HammerPivot
        {
            get { return _hammerPivot; }
        }

        public void SubscribeOnClick(Lifetime lifetime, Action action)
        {
            _onClick.Subscribe(lifetime, action);
        }

        /// <summary>
        /// Does nothing without an async prefab. If the prefab is already ready, the action runs at
        /// once and is also subscribed.
        /// </summary>
        public void SubscribeOnReady(Lifetime lifetime, Action action)
        {
            if (_asyncPrefab == null)
                return;

            if (_asyncPrefab.Prefab.IsReady)
                action();

            _asyncPrefab.SubscribeOnReady(lifetime, action);
        }

        private void Awake()
        {
            _onClick = new Signal(EternalLifetime.Instance);
            _renderers = new List<Renderer>();
            _materials = new List<Material>();
            _transform = this.transform;

            // This subscription uses the eternal lifetime and outlives the component, which is why
            // UpdateState checks for a destroyed object.
            Game.State.UserArmy.ListenArmyChange(EternalLifetime.Instance, _ => UpdateState());
            // Deferred to the end of the frame so the initial sword state is set once the object
            // is in the hierarchy.
            Game.CoroutineProvider.RunInEndOfFrame(this.UpdateState);
        }

        private float _lastTime;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Game.State.CityButtonsManager.GetButtonState(BuildingType) == CityButtonsManager.CityButtonState.Inactive)
                return;

            if (Time.time - _lastTime < OnClickCoolDown || Game.UI.Manager.HasActiveController)
                return;

            _lastTime = Time.time;

            _startTime = 0;
            _renderers.Clear();
            _materials.Clear();
            GetComponentsInChildren(_renderers);
            if (_renderers.Count != 0)
            {
                foreach (Renderer render in _renderers)
                {
                    // Shared materials are inspected first, so per-renderer instances are
                    // requested only for renderers that have a material with the light property.
                    var materials = ListPool<Material>.Pop();
                    render.GetSharedMaterials(materials);
                    List<Material> renderMaterials = null;

                    for (int i = 0; i < materials.Count; i++)
                    {
                        var material = materials[i];
                        if (material != null && material.HasProperty(LightProperty))
                        {
                            if (renderMaterials == null)
                            {
                                renderMaterials = ListPool<Material>.Pop();
                                render.GetMaterials(renderMaterials);
                            }

                            // Index i matches because the shared and instanced lists come from the
                            // same renderer in the same order.
                            _materials.Add(renderMaterials[i]);
                        }
                    }

                    if (renderMaterials != null)
                        ListPool.Push(renderMaterials);

                    ListPool.Push(materials);
                }
            }

            _lightAnimate = _renderers != null;
            // Enabling the component lets Update drive the flash.
            this.enabled = _lightAnimate;

            StopWait();
            StartCoroutine(Wait());
        }

        /// <summary>
        /// The sound and click signal fire only after the flash duration, measured in unscaled
        /// time.
        /// </summary>
        private IEnumerator Wait()
        {
            yield return new WaitForSecondsRealtime(LightTime);

            _clickItem.Play(this);
            _onClick.Fire();
        }

        private void StopWait()
        {
            if (_wait != null)
            {
                StopCoroutine(_wait);
                _wait = null;
            }
        }

        private void Update()
        {
            if (_lightAnimate)
            {
                _startTime += Time.deltaTime;

                // a runs from 0 to 1 over LightTime; when it reaches 1, disabling the component
                // triggers OnDisable, which restores the light to 1.
                var a = _startTime / LightTime;
                if (a >= 1)
                {
                    this.enabled = false;
                }
                else
                {
                    // Parabolic pulse: with LightMult 0.5, a = 0.5 gives 1 + 0.25 * 4 * 0.5 = 1.5
                    // as the peak; a = 0 or 1 gives 1.
                    SetLight(1 + (a - a * a) * 4 * LightMult);
                }
            }
        }

        private void OnDisable()
        {
            StopWait();

            _lightAnimate = false;
            _startTime = 0f;

            // 1 is the resting light value the flash starts and ends at.
            SetLight(1);
        }


        private void SetLight(float value)
        {
            if (_materials.Count != 0)
            {
                foreach (var material in _materials)
                {
                    material.SetFloat(LightProperty, value);
                }
            }
        }

        public string GetHintText()
        {
            return BuildingType.GetLocalizedName();
        }

        private void UpdateState()
        {
            // Also called from the eternal army subscription, so it must tolerate a destroyed or
            // inactive object.
            if (this == null ||
                this.gameObject == null ||
                !this.gameObject.activeInHierarchy)
            {
                return;
            }

            if (BuildingType == BuildingType.Barracks)
            {
                var state = Game.State.UserArmy.HasTrainings
                                ? SwordAnimationToggleComponent.BarracksSwordAnimState.Active
                                : SwordAnimationToggleComponent.BarracksSwordAnimState.Inactive;

                var swordAnimationComponent = GetComponentInChildren<SwordAnimationToggleComponent>();
                if (swordAnimationComponent != null)
                {
                    swordAnimationComponent.SetState(state);
                }
            }
        }

        private const string LightProperty = "_Light";
        /// <summary>
        /// LightTime sets both the flash length and the delay before the click fires.
        /// </summary>
        private const float LightTime = 0.5f;
        private const float LightMult = 0.5f;
        private const float OnClickCoolDown = 1.5f;

        private Transform _transform;

        private bool _lightAnimate;
        private float _startTime;

        private Coroutine _wait;
        private List<Material> _materials;
        private List<Renderer> _renderers;
    }
}
