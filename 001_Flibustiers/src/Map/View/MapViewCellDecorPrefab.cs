/*
 * An empty MonoBehaviour type; it adds no behaviour of its own.
 */
using UnityEngine;

namespace Map.View {
  public class MapViewCellDecorPrefab : MonoBehaviour {
  }
}
