/*
 * Creates and owns the map's context, view manager and tutorial, building the context first
 * because the other two take it. Dispose releases the view manager before the context.
 */
namespace Map
{
	public class MapManager : System.IDisposable
	{
		readonly MapContext _mapContext;
		readonly View.MapViewManager _mapViewManager;
		readonly MapTutorial _tutorial;

		public MapManager(GameContextProvider contextProvider)
		{
			_mapContext = new MapContext(this, contextProvider);
			_mapViewManager = new View.MapViewManager(this, _mapContext);
			// The tutorial also receives the view manager, so it is built last.
			_tutorial = new MapTutorial(this, contextProvider, _mapContext, _mapViewManager);
		}

		public MapContext Context
		{
			get { return _mapContext; }
		}

		public View.MapViewManager View
		{
			get { return _mapViewManager; }
		}

		public MapTutorial Tutorial
		{
			get { return _tutorial; }
		}

		public void Dispose()
		{
			_mapViewManager.Dispose();
			_mapContext.Dispose();
		}
	}
}
