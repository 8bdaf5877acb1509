namespace Map.View.Components {
  /// <summary>
  /// A map marker that bobs on the waves while enabled, as the water wave does; it is enabled only
  /// on water cells.
  /// </summary>
  public class MapViewBookmarkComponent : MapViewWaterWaveComponent {
  }
}
