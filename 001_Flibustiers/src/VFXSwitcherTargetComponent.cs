/*
 * Variant of VFXSwitcher that toggles the objects listed by a TargetsComponent on an
 * asynchronously loaded prefab instance, instead of its own GameObject. Rebind runs on settings
 * changes through the base Start, and also when the prefab instance reports ready, through the
 * subscription made in Awake. That ready subscription uses its own lifetime, created from the
 * eternal lifetime when the component is constructed and ended in OnDestroy.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

class VFXSwitcherTargetComponent : VFXSwitcher
{
    [SerializeField] private AsyncPrefabInstance _asyncPrefabInstance;

    private readonly LifetimeDefinition _lifetimeDefinition = Lifetimes.Define(EternalLifetime.Instance);
    
    private void Awake()
    {
        _asyncPrefabInstance.SubscribeOnReady(_lifetimeDefinition.Lifetime, Rebind);
    }

    /// <summary>
    /// Ends the base's settings lifetime as well as this one.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        _lifetimeDefinition.Terminate();
    }

    /// <summary>
    /// The base Start also calls this override. If the instance has not loaded yet, nothing
    /// happens, and the ready callback applies the setting later. Null targets are skipped, and
    /// with type None a warning is logged once per non-null target.
    /// </summary>
    protected override void Rebind()
    {
        if (_asyncPrefabInstance.Instance != null)
        {
            TargetsComponent targetsComponent = _asyncPrefabInstance.Instance.GetComponent<TargetsComponent>();
            if (targetsComponent != null)
            {
                GameObject[] targets = targetsComponent.Target;
                if (targets != null)
                {
                    foreach (GameObject target in targets)
                    {
                        if (target != null)
                        {
                            switch (_vfxType)
                            {
                                case VFXType.None:
                                    Debug.LogWarning("VFX type is None. Set proper type or delete unnecessary script");
                                    break;
                                case VFXType.Effect:
                                    target.SetActive(Flibustiers.Client.Assets.System.Core.Game.Settings.IsEffectsOn);
                                    break;
                                case VFXType.Water:
                                    target.SetActive(Flibustiers.Client.Assets.System.Core.Game.Settings.IsWaterOn);
                                    break;
                                case VFXType.Shadows:
                                    target.SetActive(Flibustiers.Client.Assets.System.Core.Game.Settings.IsShadowsOn);
                                    break;
                                case VFXType.Animations:
                                    target.SetActive(Flibustiers.Client.Assets.System.Core.Game.Settings.IsAnimationsOn);
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
