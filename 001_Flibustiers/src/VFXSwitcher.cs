/*
 * Turns a GameObject on or off to follow one of the game's graphics settings, chosen by _vfxType.
 * Start subscribes Rebind to settings changes under a lifetime derived from the game's lifetime
 * and applies the current setting right away. OnDestroy terminates that lifetime. Subclasses can
 * change what is toggled by overriding Target, or replace Rebind entirely.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

public class VFXSwitcher : MonoBehaviour
{
    protected enum VFXType
    {
        None,
        Effect,
        Water,
        Shadows,
        Animations
    }

    [SerializeField] protected VFXType _vfxType;

    private LifetimeDefinition _lifetimeDefinition;
    
    private void Start()
    {
        _lifetimeDefinition = Lifetimes.Define(Flibustiers.Client.Assets.System.Core.Game.Lifetime);
        Flibustiers.Client.Assets.System.Core.Game.Settings.ListenSettingsChange(_lifetimeDefinition.Lifetime, Rebind);
        Rebind();
    }

    protected virtual void OnDestroy()
    {
        // The null check covers a component destroyed before Start ran, when no lifetime was
        // defined. Clearing the field makes a second call harmless.
        if (_lifetimeDefinition != null)
        {
            _lifetimeDefinition.Terminate();
            _lifetimeDefinition = null;
        }
    }
    
    protected virtual void Rebind()
    {
        switch (_vfxType)
        {
            case VFXType.None:
                Debug.LogWarning("VFX type is None. Set proper type or delete unnecessary script");
                break;
            case VFXType.Effect:
                Target.SetActive(Flibustiers.Client.Assets.System.Core.Game.Settings.IsEffectsOn);
                break;
            case VFXType.Water:
                Target.SetActive(Flibustiers.Client.Assets.System.Core.Game.Settings.IsWaterOn);
                break;
            case VFXType.Shadows:
                Target.SetActive(Flibustiers.Client.Assets.System.Core.Game.Settings.IsShadowsOn);
                break;
            case VFXType.Animations:
                Target.SetActive(Flibustiers.Client.Assets.System.Core.Game.Settings.IsAnimationsOn);
                break;
        }
    }
    

    /// <summary>
    /// Defaults to this component's own GameObject, so turning a setting off deactivates the object
    /// that holds the script.
    /// </summary>
    protected virtual GameObject Target => gameObject;
}
