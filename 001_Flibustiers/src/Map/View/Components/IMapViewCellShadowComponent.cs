namespace Map.View.Components {
  /// <summary>
  /// A cell view part that changes with whether its cell stands on ground or on water.
  /// </summary>
  public interface IMapViewCellShadowComponent {
    void SetIsGround( bool value );
  }
}
