/*
 * Drives the daily bonus chest scene. SetDay swaps in the chest prefab for a day and caches its
 * Animator. It also hands the chest's DailyBonusChestComponent two callbacks: one restarts the
 * coin fountain on opening, the other restarts the vanishing effect and stops the fountain when
 * the chest flies away. The main animator handles Spin and Open through triggers. The chest's own
 * Animator takes AnimationState names as triggers. SetRarityColor tints a material with the day's
 * texture, and Init hides all three particle objects.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.Scripts.Components.GachaChest;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;

public class DailyBonusChestController : MonoBehaviour
{
    private Animator _animator;

    [SerializeField]
    private Animator _mainAnimator;

    [SerializeField]
    private Material _material;

    [SerializeField]
    private Color[] _days;

    [SerializeField]
    private GameObject[] _chests;

    [SerializeField]
    private Transform _chestContainer;

    [SerializeField]
    public Camera Camera;

    [SerializeField]
    private GameObject _particleEffectTornado;

    [SerializeField]
    private GameObject _particleCoinsFountain;

    [SerializeField]
    private GameObject _particleChestVanishing;

    /// <summary>
    /// Days are 1-based where used as indexes: day 3 loads _chests[2] and _textures[2]. The
    /// serialized starting value counts as already loaded.
    /// </summary>
    [SerializeField]
    private int _currentDay;

    [SerializeField]
    private ColorSet[] _colors;

    [SerializeField]
    private Texture[] _textures;

    private DailyBonusChestComponent _chestConponent;

    private float _fadeTime = 2f;

    [Serializable]
    public class ColorSet
    {
        public ItemRarityKind Rarity;
        public Color ColorShadow;
        public Color ColorDark;
        public Color ColorLight;
        public Color ColorBlink;

        public void ApplyColor(Material material)
        {
            material.SetColor("_Shadow", ColorShadow);
            material.SetColor("_Dark", ColorDark);
            material.SetColor("_Light", ColorLight);
            material.SetColor("_Blink", ColorBlink);
        }
    }

    public void Init()
    {
        _particleEffectTornado.gameObject.SetActive(false);
        _particleCoinsFountain.gameObject.SetActive(false);
        _particleChestVanishing.gameObject.SetActive(false);
    }

    public void SetDay(int day)
    {
        // Days outside 1 to _days.Length are ignored. A repeated day does not reload the chest,
        // so the current Animator and callbacks stay in place.
        if (day >= 1 && day <= _days.Length)
        {
            if (_currentDay == day)
                return;

            _currentDay = day;
            LoadChest();
        }
    }

    public void SetRarityColor(ItemRarityKind rarity)
    {
        if (_colors.Any(i => i.Rarity == rarity))
        {
            var colorset = _colors.First(i => i.Rarity == rarity);
            var texture = _textures[_currentDay - 1];
            _material.SetTexture("_MainTexture", texture);
            colorset.ApplyColor(_material);
        }
    }

    public void Spin(bool isInit = false)
    {
        // Play restarts the Idle state before the Spin trigger, so each spin starts from the same
        // pose.
        _mainAnimator.Play("Idle");
        _mainAnimator.SetTrigger("Spin");
        if (isInit == false){
            // Deactivating first makes the activation take effect even if the tornado is still
            // active from the previous spin. The initial spin skips the tornado entirely.
            _particleEffectTornado.gameObject.SetActive(false);
            _particleEffectTornado.gameObject.SetActive(true);
        }    
    }

    public void Open()
    {
        _mainAnimator.SetTrigger("Spin");
        _mainAnimator.SetTrigger("Open");
    }

    public void ResetChest()
    {
        // Clears triggers that were set but not yet consumed, so they cannot fire on a later
        // transition.
        _mainAnimator.ResetTrigger("Spin");
        _mainAnimator.ResetTrigger("Open");
    }

    public void ReadyChest()
    {
    }

    public void OpenChest()
    {
    }

    public void ClaimChest()
    {
        Play(AnimationState.Close);
    }

    public enum AnimationState
    {
        DoNotReady,
        Ready,
        Open,
        Close,
    }

    public void Play(AnimationState state)
    {
        // States are reached through triggers of the same name, so the transitions defined in the
        // chest's Animator apply.
        _animator.SetTrigger(state.ToString());
    }

    private void LoadChest()
    {
        _chestContainer.GetChildren().ForEach(i => Destroy(i.gameObject));

        var chest = Instantiate(
            _chests[_currentDay - 1],
            _chestContainer,
            worldPositionStays: false
        );
        _animator = chest.GetComponentInChildren<Animator>();
        chest.SetActive(true);
        _chestConponent = chest.GetComponentInChildren<DailyBonusChestComponent>();
        _chestConponent.Init(
            () =>
            {
                _particleCoinsFountain.gameObject.SetActive(false);
                _particleCoinsFountain.gameObject.SetActive(true);
            },
            () =>
            {
                _particleChestVanishing.gameObject.SetActive(false);
                _particleChestVanishing.gameObject.SetActive(true);
                _particleCoinsFountain.gameObject.SetActive(false);
            }
        );
    }
}
