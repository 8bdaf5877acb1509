/*
 * Spawns ambient ships along bezier curves found among its children. Awake samples each curve into
 * a CityShipWay, hides the curve objects, and creates a pool whose factory instantiates a random
 * ship prefab under this object. While the component is enabled, a coroutine calls InitShip every
 * SpawnRate seconds. InitShip takes the next way in round-robin order and starts a pooled ship on
 * it. Awake must run before OnEnable so the pool and way queue exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core.Extensions;
using UnityEngine;
using Utils;
using Random = UnityEngine.Random;

public class CityShipsHandler : MonoBehaviour
{
    [SerializeField] private List<CityShipBehaviour> _shipPrefabs;

    [SerializeField] private int waysResolution = 100;
    [SerializeField] private int SpawnRate = 2;
    
    private List<BezierCurve> _bezierWays;
    private Queue<CityShipWay> _waysQueue;

    private Utils.PoolFactory<CityShipBehaviour> _pool;

    private UnityEngine.Coroutine _coroutine;

    private void Awake()
    {
        _bezierWays = GetComponentsInChildren<BezierCurve>().ToList();

        _pool = new PoolFactory<CityShipBehaviour>(SpawnShip);

        CreateWays();
    }

    private void OnEnable()
    {
        _coroutine = StartCoroutine(RepeatAction(InitShip, SpawnRate));
    }
    void OnDisable()
    {
        // Stops the coroutine started in OnEnable, so no ships spawn while disabled.
        StopCoroutine(_coroutine);
    }
    System.Collections.IEnumerator RepeatAction(Action action, float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }

    private void CreateWays()
    {
        _waysQueue = new Queue<CityShipWay>();
        for (int index = 0; index < _bezierWays.Count; index++)
        {
            var bezierWay = _bezierWays[index];
            var way = new CityShipWay();
            bezierWay.SetDirty();
            // The curve is marked dirty before its length is read.
            way.Lenght = bezierWay.length;
            way.Points = new Vector3[waysResolution];
            
            for (int i = 0; i < waysResolution; i++)
            {
                // Samples t = (i + 1) / resolution, so with 100 points t runs from 0.01 to 1.0 and
                // t = 0 is not sampled.
                way.Points[i] = bezierWay.GetPointAt((i + 1f)/waysResolution);
            }   
            // Curve objects are hidden once sampled; only the stored points are used afterwards.
            bezierWay.gameObject.SetActive(false);
            _waysQueue.Enqueue(way);
        }
    }

    private CityShipBehaviour SpawnShip()
    {
        var prefab = _shipPrefabs.GetRandom();
        var shipInstance = Instantiate(prefab);
        shipInstance.transform.parent = transform;

        return shipInstance;
    }

    private void InitShip()
    {
        // Re-enqueueing the dequeued way cycles through all ways in order; with no curves the
        // queue is empty and Dequeue throws.
        var way = _waysQueue.Dequeue();
        _waysQueue.Enqueue(way);

        var ship = _pool.Pop();
        ship.Init(way, _pool);
    }
}
