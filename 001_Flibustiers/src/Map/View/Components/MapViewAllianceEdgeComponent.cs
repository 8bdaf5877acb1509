/*
 * Carries a path string and X/Y values, and exposes the transform's local position.
 */
using UnityEngine;

namespace Map.View.Components {
  public class MapViewAllianceEdgeComponent : MonoBehaviour {
    public string Path;
    public int    X;
    public int    Y;

    public Vector3 localPosition {
      get { return transform.localPosition; }
    }
  }
}
