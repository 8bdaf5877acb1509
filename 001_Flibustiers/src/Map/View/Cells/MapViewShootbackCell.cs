/*
 * Plays a battle particle effect and a looping 3D sound on a defended city cell during the last
 * seconds of each hostile march heading for it. Add queues a march with a null effect and starts
 * one coroutine per cell. Every frame that coroutine checks the queued marches against the game
 * clock, and once a march is within ANIMATION_TIME_SECONDS of arrival it spawns that march's
 * effect and sound. Remove stops and releases one march's effect and stops the coroutine when no
 * marches remain, while Dispose clears everything. InitializeContent must run before Add, because
 * Add reads the cell and the view context.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using Utils;
using Utils.AsyncAudio;
using static Utils.ResourceManager;

namespace Map.View.Cells
{
	public class MapViewShootbackCell
	{
		/// <summary>
		/// A counter shared by all instances; each constructor takes the next value as its
		/// InstanceId.
		/// </summary>
		private static int _instances;
		// Настройки анимации
		private const float ANIMATION_TIME_SECONDS = 5f;
	    private ResourceResult _factory;
	    private MapViewContext _viewContext;
	    private MapViewCell _cell;
	    private Coroutine _coroutine;
	    /// <summary>
	    /// A null value marks a march that is queued but has not reached its animation window yet.
	    /// A non-null value always has a matching entry in _sounds.
	    /// </summary>
	    private readonly Dictionary<MarchId, ParticleSystem> _marches = new Dictionary<MarchId, ParticleSystem>();
	    private AsyncAudioSource audioSource;
	    private Dictionary<MarchId, AsyncAudioSource> _sounds = new Dictionary<MarchId, AsyncAudioSource>();

	    private int _instanceId;
	    
	    public MapViewShootbackCell()
	    {
		    _instanceId = _instances++;
	    }
    
	    public bool IsEmpty => _marches.Count == 0;
        public int InstanceId => _instanceId;
        
        public IEnumerable<MarchId> Marches
        {
            get
            {
                // Returns a copy of the keys, so callers can Add or Remove while iterating the
                // result.
                return _marches.Keys.ToArray();
            }
        }
        
        public void InitializeContent(ResourceResult factory, MapViewContext viewContext, MapViewCell cell)
	    {
		    _viewContext = viewContext;
		    _cell = cell;
		    _factory = factory;
	    }

	    public void Dispose()
	    {
		    if(_coroutine != null)
		    {
			    _viewContext.Context.GameProvider.CoroutineProvider.StopCoroutine(_coroutine);
			    _coroutine = null;
		    }
		    
		    // Queued marches still hold null and are skipped; only effects that were spawned go
		    // back to the factory.
		    foreach(var marchKvp in _marches)
		    {
			    if(marchKvp.Value != null)
			    {
				    marchKvp.Value.Stop(true);
				    _factory.Release(marchKvp.Value);
			    }
		    }
            _marches.Clear();

		    foreach (AsyncAudioSource sound in _sounds.Values)
		    {
			    if (sound != null)
			    {
				    sound.Stop(true);
			    }
		    }
		    _sounds.Clear();
	    }
	    
	    public void Add(MarchId marchId)
        {
			// Собственные марши отсекаем: анимацию отображаем только при движении агрессора в нашу сторону
            if (_cell.Data.CityOwnerId != null && _cell.Data.CityOwnerId.Id != marchId.UserId.Id && !_marches.ContainsKey(marchId))
            {
	            _marches.Add(marchId, null);
	            if(_coroutine == null)
	            {
					_coroutine = _viewContext.Context.GameProvider.CoroutineProvider.StartCoroutine(Do());
				}
            }
        }

        private IEnumerator Do()
        {
            while (true)
            {
                // Yields first, so a march added this frame is checked from the next frame on.
                yield return null;
                LocalTicks now = _viewContext.Context.GameProvider.TimeSource.Now;
                var list = ListPool<KeyValuePair<MarchId, ParticleSystem>>.Pop();
                foreach (var item in _marches)
                {
                    if(item.Value == null)
                    {
	                    MarchId marchId = item.Key;
	                    // A march that the march controller does not know yet stays queued and is
	                    // checked again next frame.
	                    var marchContainer = _viewContext.Get<Controllers.MapViewMarchController>().Get(marchId);
	                    if (marchContainer != null)
	                    {
		                    // For example, a FinishTime 3 s after now gives 3 <= 5, so the effect
		                    // starts; a FinishTime 8 s after now keeps waiting.
		                    if (new LocalTicks(marchContainer.March.TimerInfo.FinishTime - now.Ticks)
			                        .TotalSeconds <= ANIMATION_TIME_SECONDS)
		                    {
			                    ParticleSystem particleSystem = _factory.Instantiate<ParticleSystem>(_viewContext.TransformProvider.ShootBackTransform);
                                particleSystem.transform.localPosition = (Vector3)_viewContext.Converter.MapToWorld(_cell.Position);
                                list.Add(new KeyValuePair<MarchId, ParticleSystem>(marchId, particleSystem));
                                
                                // Маршруты агрессоров движущихся к защитнику
                                Vector3 aggressorVector3 = (Vector3)_viewContext.Converter.MapToWorld(marchContainer.March.From);
                                Vector3 defenderVector3 = (Vector3)_viewContext.Converter.MapToWorld(marchContainer.March.To);
                                // Gives the angle of travel in the XZ plane from attacker to
                                // defender. A march along +x gives 0, which becomes 135 degrees
                                // below; a march along +z gives pi/2, which becomes 45 degrees.
                                var atan2 = Mathf.Atan2(defenderVector3.z - aggressorVector3.z, defenderVector3.x - aggressorVector3.x);

                                // В радианы
                                float angleRadians = atan2;
                                 // Угол наклона
                                float angleDegrees = Mathf.Rad2Deg * -angleRadians + 90 + 45; // + 45 градусов т.к. клетка перевернута по вертикали, доворачиваем на 45 градусов
                                // Присвоение поворота
                                Quaternion rot = Quaternion.identity; 
								rot.eulerAngles = new Vector3(0, angleDegrees, 0);
                                particleSystem.transform.localRotation = rot;
                                
                                particleSystem.Play(true);

                                audioSource = Game.Audio.Play(AudioId.BattleAnimation, false).SetLoop(true)
	                                .Set3DSettings(new VolumetricAudioSettings(particleSystem.transform,
		                                Game.State.MapManager.View.CameraTarget, 0f, 15f));
                                // The sound is stored under the same key as its effect, and Remove
                                // relies on that.
                                _sounds.Add(marchId, audioSource);
		                    }
	                    }
                    }
                }

                // New effects are collected in a pooled list and written back after the loop, so
                // _marches is not modified while it is being enumerated.
                foreach (KeyValuePair<MarchId, ParticleSystem> key in list)
                {
                    _marches[key.Key] = key.Value;
                }
                ListPool.Push(list);
            }
        }

        public void Remove(MarchId march)
        {
            if (_marches.TryGetValue(march, out ParticleSystem particleSystem))
            {
                if (particleSystem != null)
                {
                    particleSystem.Stop(true);
                    // A spawned effect always has a sound stored under the same key, so this
                    // lookup finds it.
                    _sounds[march].Stop(true);
                    _sounds.Remove(march);
	                _factory.Release(particleSystem);
                }
                
                // The coroutine stops only when the last march leaves; Add starts it again for the
                // next march.
                if(_marches.Remove(march) && _marches.Count == 0 && _coroutine != null)
                {
	                _viewContext.Context.GameProvider.CoroutineProvider.StopCoroutine(_coroutine);
	                _coroutine = null;
                }
            }
        }

        /// <summary>
        /// Conditional, so calls to this method and to DebugFromPull are compiled only in editor
        /// builds. The suffix is added at most once, so Shot becomes Shot-POOL.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        void DebugToPull(GameObject gameObject)
        {
            if (!gameObject.name.EndsWith("-POOL"))
            {
                gameObject.name += "-POOL";
            }
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        void DebugFromPull(GameObject gameObject)
        {
            if (gameObject.name.EndsWith("-POOL"))
            {
                gameObject.name = gameObject.name.Remove(gameObject.name.Length - "-POOL".Length,
                    "-POOL".Length);
            }
        }
	}
}
