/*
 * Exposes the effects and sounds of one daily bonus chest as parameterless methods. It forwards
 * the open and fly-away moments to the callbacks the controller passes in Init. Each effect method
 * skips an unassigned particle system, and the callback methods do nothing before Init.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace Flibustiers.Client.Assets.Scripts.Components.GachaChest
{
    public class DailyBonusChestComponent : MonoBehaviour
    {
        public ParticleSystem CoinsRay;

        private Action _onOpen;

        private Action _onFlyAway;

        public ParticleSystem Dust;

        public ParticleSystem OpenChest;

        public void Init(Action OnOpen, Action OnFlyAway)
        {
            _onOpen = OnOpen;
            _onFlyAway = OnFlyAway;
        }

        public void CoinsRayPlay()
        {
            if (CoinsRay)
            {
                CoinsRay.Play();
            }
        }

        public void DustPlay()
        {
            if (Dust)
            {
                Dust.Play();
            }
        }

        public void OpenChestPlay()
        {
            if (OpenChest)
            {
                OpenChest.Play();
            }
        }

        public void PlayChestIdleSound()
        {
            // Random.Range(1, 3) returns 1 or 2, so one of two idle clips is played. Enum.Parse
            // throws if that name is not an AudioId member.
            var audioClip = (AudioId)
                Enum.Parse(
                    typeof(AudioId),
                    $"IdleDailyChest{UnityEngine.Random.Range(1, 3)}"
                );
            Game.Audio.Play(audioClip).SetVolume(1f);
        }

        public void PlayChestOpenSound()
        {
            Game.Audio.Play(AudioId.OpenDailyChest);
        }

        public void PlayChestCloseSound()
        {
            Game.Audio.Play(AudioId.CloseDailyChest);
        }

        public void PlayGoldSound()
        {
            Game.Audio.Play(AudioId.GettingChestGold);
        }

        public void OpenChestAnimationAction()
        {
            if (_onOpen != null)
                _onOpen();
        }

        public void FlyAwayAnimationAction()
        {
            if (_onFlyAway != null)
                _onFlyAway();
        }
    }
}
