/*
 * Shows a citadel burning at a chosen level. It swaps the renderer to the fire material and turns
 * on a random subset of the fire objects set up for that level. SetFireLevel always calls Clear
 * first, which turns off the objects listed in _current and puts the normal material back, so only
 * one level's fires are ever active. The shuffle runs on a list taken from ListPool, and the list
 * is handed back with ListPool.Push once the chosen objects are recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

namespace Map.View.Components {
  public class MapCitadelFireComponent : MonoBehaviour {
    [Serializable]
    public class Fire {
      /// <summary>
      /// Matched against the argument of SetFireLevel; when several entries share a level,
      /// FirstOrDefault picks the first one.
      /// </summary>
      [Range( 0, 2 )] public int Level;
      public int         Count;
      public GameObject[] Fires;
    }

    [SerializeField] private MeshRenderer _citadelRenderer;
    [SerializeField] private Material     _normalMaterial;
    [SerializeField] private Material     _fireMaterial;
    [SerializeField] private Fire[]       _fires;

    /// <summary>
    /// Objects turned on by the last SetFireLevel; Clear turns off exactly these and empties the
    /// list.
    /// </summary>
    private readonly List<GameObject> _current = new List<GameObject>();
    /// <summary>
    /// Static, so every instance draws from the same generator.
    /// </summary>
    private static readonly System.Random Random = new System.Random();

    public void SetFireLevel( int level ) {
      Clear();

      // When no entry has this level, the earlier Clear leaves the normal material and no fires.
      var fire = _fires.FirstOrDefault( f => f.Level == level );
      if ( fire != null ) {
        // Count limits how many objects are shown, e.g. Count 3 with 5 objects shows 3, and Count
        // 7 with 2 objects shows 2; zero or a negative value shows nothing and keeps the normal
        // material.
        int maxFires = Mathf.Min( fire.Count, fire.Fires.Length );
        if ( maxFires > 0 ) {
          _citadelRenderer.material = _fireMaterial;

          if ( fire.Fires.Length > 1 ) {
            var shuffledFires = ListPool<GameObject>.Pop( fire.Fires );
            // Fisher–Yates shuffle from the end, where each index n swaps with a random index from
            // 0 to n inclusive.
            for ( int n = shuffledFires.Count; --n >= 0; ) {
              var gameObject   = shuffledFires[ n ];
              var k            = Random.Next( n + 1 );
              shuffledFires[ n ] = shuffledFires[ k ];
              shuffledFires[ k ] = gameObject;
            }

            // Turns on the first maxFires entries of the shuffled list.
            for ( int n = maxFires; --n >= 0; ) {
              var gameObject = shuffledFires[ n ];
              _current.Add( gameObject );
              gameObject.SetActive( true );
            }

            ListPool.Push( shuffledFires );
          } else if ( fire.Fires.Length == 1 ) {
            var gameObject = fire.Fires[ 0 ];
            _current.Add( gameObject );
            gameObject.SetActive( true );
          }
        }
      }
    }

    [ContextMenu( "Clear" )]
    public void Clear() {
      if ( _current.Count > 0 ) {
        foreach ( var gameObject in _current ) {
          gameObject.SetActive( false );
        }

        _current.Clear();
      }

      // The normal material is restored even when no fire objects were active.
      _citadelRenderer.material = _normalMaterial;
    }

    /// <summary>
    /// A disabled component never leaves fire objects or the fire material behind.
    /// </summary>
    private void OnDisable() {
      Clear();
    }

    #region Debug

    [ContextMenu( "FireNone" )]
    private void FireNone() {
      Clear();
    }

    [ContextMenu( "Fire0" )]
    private void Fire0() {
      SetFireLevel( 0 );
    }

    [ContextMenu( "Fire1" )]
    private void Fire1() {
      SetFireLevel( 1 );
    }

    [ContextMenu( "Fire2" )]
    private void Fire2() {
      SetFireLevel( 2 );
    }

    #endregion
  }
}
