using UnityEngine;

namespace Map.View.Components {
  /// <summary>
  /// Shows the cell object's shadow on ground and hides it on water.
  /// </summary>
  public class MapViewCellShadowComponent : MonoBehaviour, IMapViewCellShadowComponent {
    public GameObject Shadow;

    public virtual void SetIsGround( bool value ) {
      if ( Shadow != null ) {
        Shadow.SetActive( value );
      }
    }
  }
}
