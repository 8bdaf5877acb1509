/*
 * Fades the grid's shared material alpha between 0 and MaxAlpha. FadeIn and FadeOut set the
 * direction and enable the component, then Update steps Value every frame and disables itself once
 * the target is reached. Because the shared material is written, every renderer that uses it fades
 * together.
 */
using System;
using UnityEngine;

namespace Map.View.Components {
  [RequireComponent( typeof( MeshRenderer ) )]
  public class MapGridShaderComponent : MonoBehaviour {
    /// <summary>
    /// Rate is 1/FadeInTime alpha per second, so with MaxAlpha 0.5 and FadeInTime 1 the fade-in
    /// takes 0.5 s; FadeOutTime works the same way.
    /// </summary>
    [Range( 0.0001f, 1.0f )] public float FadeInTime  = 1f;
    [Range( 0.0001f, 5.0f )] public float FadeOutTime = 1f;
    [Range( 0f, 1f )]        public float MaxAlpha    = 0.5f;

    private Material _material;
    private float    _value;
    private bool     _isFadeIn;
    private Renderer _renderer;

    private void Awake() {
      _value    = 0;
      _renderer = GetComponent<Renderer>();
      _material = _renderer.sharedMaterial;
    }

    private void Update() {
      if ( _isFadeIn ) {
        // Value clamps exactly to MaxAlpha, so this check ends the fade on the frame after the
        // clamp.
        if ( Math.Abs( _value - MaxAlpha ) > 0.000001f ) {
          _renderer.enabled = true;
          Value += Time.deltaTime / FadeInTime;
        } else {
          enabled               = false;
          _renderer.enabled = true;
        }
      } else {
        if ( Math.Abs( _value ) > 0.000001f ) {
          Value -= Time.deltaTime / FadeOutTime;
        } else {
          enabled = false;
          // Value is clamped at 0, so this holds whenever the fade-out loop ends.
          if ( _value <= 0f ) {
            // The renderer is hidden only after a full fade-out; a fade-in re-enables it
            // as soon as it starts.
            _renderer.enabled = false;
          }
        }
      }
    }

    public float Value {
      get { return _value; }
      // Clamps to the range 0 to MaxAlpha and writes white with that alpha; Awake sets _value to 0
      // but does not write the material color until the first assignment.
      set {
        if ( value < 0f ) value         = 0f;
        if ( value > MaxAlpha ) value = MaxAlpha;

        _value          = value;
        _material.color = new Color( 1f, 1f, 1f, _value );
      }
    }

    public bool IsFadeIn {
      get { return _isFadeIn; }
    }

    public void FadeIn() {
      _isFadeIn = true;
      enabled   = true;
    }

    public void FadeOut() {
      _isFadeIn = false;
      enabled   = true;
    }
  }
}
