/*
 * Swaps a marching unit's normal model for a ship while its trigger collider overlaps objects
 * tagged "Lake". _entered counts the overlapping lake colliders, so moving from one lake collider
 * into a touching one keeps the ship. The ship is created on the first enter and destroyed on the
 * last exit.
 */
using System;
using UnityEngine;

namespace Map.View.Components {
  [RequireComponent( typeof( Collider ), typeof( Rigidbody ) )]
  public class MapViewMarchShipComponent : MonoBehaviour {
    [Serializable]
    class ShipResource : ResourceReference<GameObject> { }

    [SerializeField]
    private ShipResource _ship;
    [SerializeField]
    private GameObject _target;

    private GameObject _shipInstance;
    private int        _entered;

    private void OnTriggerEnter( Collider other ) {
      if ( other.gameObject.tag == "Lake" ) {
        if ( _entered == 0 ) {
          Show();
        }

        ++_entered;
      }
    }

    private void OnTriggerExit( Collider other ) {
      if ( other.gameObject.tag == "Lake" ) {
        --_entered;
        // Clamped at 0 so an exit without a matching enter cannot leave the count negative.
        if ( _entered <= 0 ) {
          _entered = 0;
          Hide();
        }
      }
    }

    private void Show() {
      _target.SetActive( false );
      // Parented to this transform with worldPositionStays false, so it takes the parent's
      // position.
      _shipInstance = Instantiate( _ship.Asset, transform, false );
    }

    private void Hide() {
      if ( _shipInstance != null ) {
        Destroy( _shipInstance );
        _shipInstance = null;
        _target.SetActive( true );
      }
    }

    /// <summary>
    /// Disabling brings back the normal model and forgets all overlaps.
    /// </summary>
    private void OnDisable() {
      Hide();
      _entered = 0;
    }
  }
}
