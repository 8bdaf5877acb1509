/*
 * Bobs RootTransform up and down on a sine wave around Offset and mirrors the shadow's height
 * below it.
 */
using UnityEngine;
using Utils;

namespace Map.View.Components {
  public class MapViewCityComponent : MonoBehaviour {
    public Transform RootTransform;
    public Transform ShadowTransform;

    public float Offset    = 0;
    public float Amplitude = 1;
    public float Speed     = 1;

    private float? _seed;

    private void Update() {
      if ( RootTransform != null ) {
        var position      = RootTransform.localPosition;
        if ( _seed == null ) {
          // Phase is fixed from the first position, so cities at different spots bob out of step;
          // y is raised to at least 0.1 before dividing, e.g. x 2 and y 0 give 20.
          _seed = position.x / Mathf.Max( position.y, 0.1f );
        }
        var seed          = _seed.Value;
        position = position.SetY( Amplitude * Mathf.Sin( Time.time * Speed + seed ) + Offset );
        RootTransform.localPosition = position;
        if ( ShadowTransform != null ) {
          // The shadow's local Y is the negative of the root's.
          ShadowTransform.localPosition = ShadowTransform.localPosition.SetY( -position.y );
        }
      }
    }
  }
}
