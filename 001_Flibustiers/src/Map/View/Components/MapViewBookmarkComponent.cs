using UnityEngine;

namespace Map.View.Components {
  /// <summary>
  /// A map marker that bobs on the waves while enabled; it is enabled only on water cells.
  /// Disabling puts it back at its resting height.
  /// </summary>
  public class MapViewBookmarkComponent : MonoBehaviour {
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
