/*
 * Shows one fixed prefab, chosen at construction, at any map point. Dispose clears the stored
 * prefab name, so a reused cell loads the prefab again.
 */
namespace Map.View
{
    public class MapViewLockedCell : MapViewCellBase
    {
        public MapViewLockedCell(string prefab)
        {
            _prefab = prefab;
        }

        public MapViewLockedCell SetContent(MapViewContext context, Point point)
        {
            ViewContext = context;
            Position = point;
            
            LoadView(_prefab);
            
            return this;
        }
        
        private readonly string _prefab;
    }
}
