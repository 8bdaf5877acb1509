/*
 * Keeps a shadow in step with the object's yaw. Update reads the local Y angle in whole degrees
 * and calls Validate only when it changes. Validate picks one of four shader rotation flags, sets
 * only that flag to 1, turns the shadow transform, and activates the shadow object the first time.
 */
using UnityEngine;

namespace Map.View.Components {
  public class MapTreeShadowComponent : MonoBehaviour {
    private static readonly string[] Rotations = {
      "_Rot_000",
      "_Rot_090",
      "_Rot_180",
      "_Rot_270"
    };

    public Renderer  Shadow;
    public Transform ShadowTransform;

    private string    _current;
    private Material  _material;
    private bool      _active;
    /// <summary>
    /// int.MaxValue never equals a value from 0 to 359, so the first Update always runs Validate.
    /// </summary>
    private int       _lastRotation = int.MaxValue;

    private void Validate( int rotation ) {
      // Renderer.material gives this renderer its own instance, so flags set here affect only this
      // shadow.
      if ( _material == null ) _material = Shadow.material;

      string current;
      // Angles within about 1 degree of 0, 90 or 180 pick those flags; anything else, e.g. 45,
      // falls to the 270 flag.
      if ( rotation <= 1 || rotation >= 359 ) {
        current = Rotations[ 0 ];
      } else if ( rotation >= 89 && rotation <= 91 ) {
        current = Rotations[ 1 ];
      } else if ( rotation >= 179 && rotation <= 181 ) {
        current = Rotations[ 2 ];
      } else {
        current = Rotations[ 3 ];
      }

      // Flags and transform change only when the chosen flag changes, so small turns inside one
      // bucket leave the shadow as it is.
      if ( current != _current ) {
        _current = current;
        foreach ( var rotationKey in Rotations ) {
          _material.SetInt( rotationKey, 0 );
        }

        _material.SetInt( _current, 1 );
        Shadow.material          = _material;
        // The local yaw is the negative of the angle that was read, e.g. 90 gives -90.
        ShadowTransform.localRotation = Quaternion.Euler( 0f, -rotation, 0f );

        if ( !_active ) {
          ShadowTransform.gameObject.SetActive( true );
          _active = true;
        }
      }
    }

    private void Update() {
      // The int cast drops the fraction, and % 360 maps a reading of 360 to 0.
      var rotation = ( int )transform.localRotation.eulerAngles.y % 360;
      if ( rotation != _lastRotation ) {
        _lastRotation = rotation;
        Validate( rotation );
      }
    }
  }
}
