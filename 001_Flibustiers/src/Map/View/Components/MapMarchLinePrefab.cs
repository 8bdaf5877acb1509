using Utils;

namespace Map.View.Components {
  public class MapMarchLinePrefab : TransformBehaviour {
  }
}
