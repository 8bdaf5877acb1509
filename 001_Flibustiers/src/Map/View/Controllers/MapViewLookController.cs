/*
 * Watches the camera and republishes its world viewport to subscribers. Updates during movement
 * are throttled to at most one per MoveRequestDelay milliseconds, and one is always sent when
 * movement stops. The controller also exposes the visible map area and the distance from the
 * camera to the user's location.
 */
using Map.Providers;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;

namespace Map.View.Controllers
{
	public class MapViewLookController : MapViewController
	{
		private Signal<WorldViewport> _subscribes;
		private LifetimeDefinition _lifetime;
		/// <summary>
		/// Holds the Environment.TickCount value of the last throttled fire. It starts at 0, so the
		/// first move normally fires.
		/// </summary>
		private int _lastMove;
		private int _moveRequestDelay;
		private MapSize _mapSize;

		protected override void Initialize()
		{
			_lifetime = Lifetimes.Define(LifeTime);
			_mapSize = Context.GameProvider.MapSize;
			
			View.SubscribeOnMove(_lifetime.Lifetime, TargetOnMove);
			View.SubscribeOnStopMove(_lifetime.Lifetime, TargetOnMoveStopped);
			_moveRequestDelay = Context.GameProvider.MoveRequestDelay;
			_subscribes = new Signal<WorldViewport>(LifeTime);
		}

		public MapViewport MapViewport
		{
			get { return Converter.WorldToMap(View.WorldViewport).Offset(0,0,0,1).Expand(1, _mapSize); }
		}
		
		/// <summary>
		/// Rebuilds the viewport on every call, so it always reflects the current camera.
		/// </summary>
		public bool InVisibleArea(Point cell)
		{
			MapViewport viewport = MapViewport;
                    
			return viewport.Contains(cell);
		}

		public float DistanceToUser 
		{ 
			get 
			{ 
				// Returns NaN unless the player's own kingdom is shown. Otherwise it returns the
				// distance from the user's kingdom location to the map cell under the camera
				// centre.
				if (KingdomManager.IsPlayerKingdom)
				{
					UnityEngine.Vector3 position = View.CameraCenterView;
					BelneVo.Flibustiers.Common.Api.KingdomLocation location = Context.User.Location;
					Point point = Converter.WorldToMap(position);

					return System.Math.Abs(Point.Distance((Point)location, point));
				}
				return float.NaN;
			}
		}

		public void SubscribeOnCameraMoveRequest(Lifetime lifetime, System.Action<WorldViewport> listener)
		{
			_subscribes.Subscribe(lifetime, listener);
		}

		private void FireOnCameraMove()
		{
			_subscribes.Fire(View.WorldViewport);
		}

		private void TargetOnMoveStopped(UnityEngine.Vector3 vector3)
		{
			FireOnCameraMove();
		}

		/// <summary>
		/// Example with a delay of 200: moves at ticks 1000, 1100 and 1250 fire at 1000, skip at
		/// 1100 (dTime 100) and fire at 1250 (dTime 250). The comparison is strict, so a gap of
		/// exactly 200 is skipped. Integer subtraction keeps dTime correct when TickCount wraps.
		/// </summary>
		private void TargetOnMove(UnityEngine.Vector3 vector3)
		{
			int time = System.Environment.TickCount;
			int dTime = time - _lastMove;
			if (dTime > _moveRequestDelay)
			{
				FireOnCameraMove();
				_lastMove = time;
			}
		}

		protected override void OnDispose()
		{
			_lifetime.Terminate();
		}
	}
}
