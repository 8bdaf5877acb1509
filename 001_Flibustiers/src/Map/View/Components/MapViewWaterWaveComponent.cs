using UnityEngine;

namespace Map.View.Components {
  /// <summary>
  /// Rocks the object on the waves while enabled; the cell enables it only on water. Disabling
  /// puts it back level at its resting height.
  /// </summary>
  public class MapViewWaterWaveComponent : MonoBehaviour {
    public float Amplitude = 0.1f;
    public float Speed     = 1f;

    private Vector3 _rest;

    private void OnEnable() {
      _rest = transform.localPosition;
    }

    private void Update() {
      transform.localPosition = _rest + new Vector3( 0f, Mathf.Sin( Time.time * Speed ) * Amplitude, 0f );
    }

    private void OnDisable() {
      transform.localPosition = _rest;
    }
  }
}
