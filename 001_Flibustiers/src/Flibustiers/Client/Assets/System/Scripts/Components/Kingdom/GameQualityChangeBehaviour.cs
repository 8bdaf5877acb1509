/*
 * Fires one of two serialized events for each of three graphics options (animations, effects and
 * shadows), so scene objects can be switched to match the player's settings. OnEnable subscribes
 * to settings changes and runs Validate once at once, so the current state applies even if nothing
 * changes later. Every change re-runs Validate, which fires all three pairs again, not only the
 * option that changed.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils.Behaviours;

namespace Flibustiers.Client.Assets.System.Scripts.Components.Kingdom
{
    public class GameQualityChangeBehaviour : MonoBehaviour
    {
        [Group("Effect")]
        [SerializeField]
        private ActionBehaviourEvent _effectEnable;
        [SerializeField]
        private ActionBehaviourEvent _effectDisable;

        [Group("Shadow")]
        [SerializeField]
        private ActionBehaviourEvent _shadowEnable;
        [SerializeField]
        private ActionBehaviourEvent _shadowDisable;
        
        [Group("Animation")]
        [SerializeField]
        private ActionBehaviourEvent _animationEnable;
        [SerializeField]
        private ActionBehaviourEvent _animationDisable;

        /// <summary>
        /// Owns the settings subscription. It is made fresh in every OnEnable and terminated in
        /// OnDisable, so a disabled object stops reacting and re-enabling does not stack handlers.
        /// </summary>
        private LifetimeDefinition _lifetime;

        private void OnEnable()
        {
            _lifetime = Lifetimes.Define(EternalLifetime.Instance);
            
            Game.Settings.ListenSettingsChange(_lifetime.Lifetime, SettingsChangeHandler);
            
            Validate();
        }

        private void OnDisable()
        {
            _lifetime.Terminate();
        }

        private void SettingsChangeHandler()
        {
            Validate();
        }
        
        private void Validate()
        {
            if (Game.Settings.IsAnimationsOn)
            {
                _animationEnable.Fire();
            }
            else
            {
                _animationDisable.Fire();
            }

            if (Game.Settings.IsEffectsOn)
            {
                _effectEnable.Fire();
            }
            else
            {
                _effectDisable.Fire();
            }

            if (Game.Settings.IsShadowsOn)
            {
                _shadowEnable.Fire();
            }
            else
            {
                _shadowDisable.Fire();
            }
        }
    }    
}
