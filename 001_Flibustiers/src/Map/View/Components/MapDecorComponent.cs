/*
 * Holds placement settings for a decor piece: whether it may rotate and which point offsets it
 * uses.
 */
using UnityEngine;

namespace Map.View.Components {
  public class MapDecorComponent : MonoBehaviour {
    public bool  Rotate  = true;
    public Point[] Offsets = { default( Point ) };

    /// <summary>
    /// False for a null array, an empty array, or a lone Point.Zero entry, which is the default.
    /// </summary>
    public bool HasOffsets {
      get { return Offsets != null && !( Offsets.Length == 0 || ( Offsets.Length == 1 && Offsets [ 0 ] == Point.Zero ) ); }
    }
  }
}
