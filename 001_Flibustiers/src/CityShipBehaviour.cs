/*
 * Moves one pooled ship along a precomputed way using a DOTween path. Init places the ship at the
 * way's first point and gives the model a small random sideways offset. It clears trails so no
 * streak remains from a previous trip, then tweens along the points with a duration scaled by way
 * length. When the path completes, the ship deactivates and pushes itself back into the pool it
 * was given.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Flibustiers.Client.System.Core.Extensions;
using UnityEngine;
using Utils;
using Random = UnityEngine.Random;

public class CityShipBehaviour : MonoBehaviour
{
    [SerializeField] private float _travelTimeForOneUnit;
    [SerializeField] private Transform _shipModel;

    [SerializeField] private List<TrailRenderer> _trails;

    private PoolFactory<CityShipBehaviour> _pool;
    private CityShipWay _way;


    public void Init(CityShipWay way, PoolFactory<CityShipBehaviour> pool)
    {
        _way = way;
        _pool = pool;

        var pos = _way.StartPoint;
        gameObject.SetActive(true);
        transform.position = pos;

        // Zero duration applies the random offset between -0.1 and 0.1 immediately.
        _shipModel.DOLocalMoveX(Random.Range(0.1f, -0.1f), 0);

        _trails.ForEach(t => t.Clear());

        // Example: length 20 with 0.5 seconds per unit gives 10 seconds, randomised to between 9
        // and 11.
        var travelTime = _way.Lenght * _travelTimeForOneUnit * Random.Range(0.9f, 1.1f);
        // A reused pooled ship may still carry a tween from its last trip, so any tween on the
        // transform is killed first.
        transform.DOKill();

        transform.DOPath(_way.Points, travelTime, PathType.CatmullRom, PathMode.Full3D)
                 .SetEase(Ease.Linear)
                 .SetLookAt(0.01f)
                 .OnComplete(() =>
                             {
                                 gameObject.SetActive(false);
                                 _pool.Push(this);
                             });
    }
}

/// <summary>
/// A sampled path; StartPoint reads the first point, so Points must hold at least one entry.
/// </summary>
public struct CityShipWay
{
    public Vector3[] Points;
    public float Lenght;
    public Vector3 StartPoint => Points[0];
}
