/*
 * Pulses the "_Alpha" float of the renderer's shared material once. Animate records start and end
 * times, Update turns elapsed time into a sine-shaped alpha, and at the end alpha goes back to 0
 * and the component disables itself.
 */
using Utils;
using UnityEngine;

namespace Map.View.Components {
  public class MapSelectCellComponent : MonoBehaviour {
    private const string ShaderAlphaKey = "_Alpha";

    [SerializeField]
    private Renderer _renderer;

    [SerializeField] [Range( 0f, 1f )]
    private float _maxAlpha = 1f;

    private Material _sharedMaterial;

    private float _startTime;

    private float _finishTime;

    private void Awake() {
      UIUtils.FindAndSet( ref _renderer, gameObject );
      _sharedMaterial = _renderer.sharedMaterial;
      _sharedMaterial.SetFloat( ShaderAlphaKey, 0 );
      // Stays idle until Animate is called.
      enabled = false;
    }

    private void Update() {
      float timeToFinish = _finishTime - Time.time;
      if ( timeToFinish <= 0f ) {
        enabled = false;
        _sharedMaterial.SetFloat( ShaderAlphaKey, 0 );
      } else {
        float duration = _finishTime - _startTime;
        float time     = Time.time - _startTime;

        float normalizedTime = time / duration;
        // Sine over 0..π rises from 0 to _maxAlpha at the midpoint and falls back; with duration
        // 0.2, alpha peaks at 0.1 s.
        float alpha          = Mathf.Sin( normalizedTime * Mathf.PI ) * _maxAlpha;
        _sharedMaterial.SetFloat( ShaderAlphaKey, alpha );
      }
    }

    /// <summary>
    /// A duration of 0 or less ends at once in the same Update, with alpha 0 and no division.
    /// </summary>
    public void Animate( float duration = 0.2f ) {
      _startTime  = Time.time;
      _finishTime = _startTime + duration;

      enabled = true;
      // Runs one step right away so the new alpha applies this frame.
      Update();
    }
  }
}
