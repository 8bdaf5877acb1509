/*
 * Turns the Spine skeleton animation on the asynchronously loaded prefab on or off according to
 * the game's animation setting. Rebind runs when the instance becomes ready, through a
 * subscription tied to a lifetime that OnDestroy terminates.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Spine.Unity;
using UnityEngine;

public class VFXSpineAnimationSwitcher : VFXSwitcher
{
    [SerializeField] private AsyncPrefabInstance _asyncPrefabInstance;

    private readonly LifetimeDefinition _lifetimeDefinition =
        Lifetimes.Define(EternalLifetime.Instance);

    private void Awake()
    {
        _asyncPrefabInstance.SubscribeOnReady(_lifetimeDefinition.Lifetime, Rebind);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _lifetimeDefinition.Terminate();
    }

    protected override void Rebind()
    {
        // Nothing is changed while the instance is null.
        if (_asyncPrefabInstance.Instance != null)
        {
            var skeletonAnimation =
                _asyncPrefabInstance.Instance.GetComponent<SkeletonAnimation>();
            if (skeletonAnimation != null)
            {
                skeletonAnimation.enabled = Game.Settings.IsAnimationsOn;
            }
        }
    }
}
