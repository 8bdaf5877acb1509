/*
 * Shows a randomly chosen offer chest with a random rarity tint. Init picks one chest prefab,
 * replaces the container's contents with it and caches its Animator. It then tints a material
 * using the texture at the same index and the color set for the rarity. Play, PlayEntryAnimation
 * and ClaimChest jump that Animator to states named after AnimationState, so Init must run first.
 */
using System;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;

public class DailyOfferChestController : MonoBehaviour
{
    private Animator _animator;

    [SerializeField]
    private Material _material;

    [SerializeField]
    private Animator _cameraAnimator;

    [SerializeField]
    private GameObject[] _chests;

    [SerializeField]
    private Transform _chestContainer;

    [SerializeField]
    public Camera Camera;

    [SerializeField]
    private ColorSet[] _colors;

    [SerializeField]
    private Texture[] _textures;

    private int _randomChestIndex;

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
        // The same index selects the texture in SetRarityColor, so _textures has to line up with
        // _chests.
        _randomChestIndex = UnityEngine.Random.Range(0, _chests.Length);
        LoadChest();
        // Random.Range with ints excludes the upper bound. With N enum values the result is 1 to
        // N-1, so the value 0 is never picked.
        var rarity = (ItemRarityKind)UnityEngine.Random.Range(
            1,
            Enum.GetValues(typeof(ItemRarityKind)).Length
        );
        SetRarityColor(rarity);
    }

    public void PlayEntryAnimation()
    {
        if (_cameraAnimator != null)
        {
            _cameraAnimator.Play("Restart");
        }

        Play(AnimationState.Fall);
    }

    public void SetRarityColor(ItemRarityKind rarity)
    {
        // A rarity with no color set leaves the material untouched. Changes go to the material
        // itself, so every renderer using it sees them.
        if (_colors.Any(i => i.Rarity == rarity))
        {
            var colorset = _colors.First(i => i.Rarity == rarity);
            var texture = _textures[_randomChestIndex];
            _material.SetTexture("_MainTexture", texture);
            colorset.ApplyColor(_material);
        }
    }

    public void ClaimChest()
    {
        Play(AnimationState.Close);
    }

    public enum AnimationState
    {
        Fall,
        Open,
        FlyAway,
        Close,
    }

    public void Play(AnimationState state)
    {
        // Each enum name must match an Animator state name exactly.
        _animator.Play(state.ToString());
    }

    private void LoadChest()
    {
        _chestContainer.GetChildren().ForEach(i => Destroy(i.gameObject));

        var chest = Instantiate(
            _chests[_randomChestIndex],
            _chestContainer,
            worldPositionStays: false
        );
        _animator = chest.GetComponentInChildren<Animator>();
        chest.SetActive(true);
    }
}
