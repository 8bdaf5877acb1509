/*
 * Extends the cell shadow's ground/water switch by also setting the monster's local Y to GroundY
 * on ground or WaterY on water.
 */
using UnityEngine;
using Utils;

namespace Map.View.Components {
  public class MapViewMonsterShadowComponent : MapViewCellShadowComponent {
    public float GroundY;
    public float WaterY;
    public Transform MonsterTransform;

    public override void SetIsGround( bool value ) {
      base.SetIsGround( value );

      if ( value ) {
        MonsterTransform.localPosition = MonsterTransform.localPosition.SetY( GroundY );
      } else {
        MonsterTransform.localPosition = MonsterTransform.localPosition.SetY( WaterY );
      }
    }
  }
}
