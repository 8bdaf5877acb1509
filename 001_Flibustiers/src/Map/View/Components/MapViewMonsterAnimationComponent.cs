/*
 * Adds wandering to the march animation for monsters. After InitializePosition, a monster with
 * CanWalk walks to random points around its start, waiting a random time at each one. StartFight
 * first walks it back to the start at twice MoveSpeed and only then plays the base attack;
 * StopFight resumes wandering. When RootTransform is not this object, points are offsets without
 * _initPosition and the way back leads to the local position saved in Awake.
 */
using Map.Converters;
using UnityEngine;
using Utils;

namespace Map.View.Components {
  public class MapViewMonsterAnimationComponent : MapViewMarchAnimationComponent {
    [Tooltip("min move radius (default 0 unity position)")]
    public float     MoveRadiusMin;
    [Tooltip("max move radius (default 1 unity position)")]
    public float     MoveRadiusMax = 1f;
    [Tooltip("Unity position per second")]
    public float     MoveSpeed     = 1f;
    [Tooltip("can move")]
    public bool      CanWalk       = true;
    [Tooltip("min wait seconds")]
    public float     WaitTimeMin   = 0.5f;
    [Tooltip("max wait seconds")]
    public float     WaitTimeMax   = 3f;
    [Tooltip("health bar transform")]
    public Transform HealthBarTransform;

    private Vector3   _initPosition;
    private Vector3   _nextPosition;
    private bool      _movable         = false;
    private bool      _moveToInit      = false;
    private float     _waitTime;
    private bool      _waitState;
    private Vector3   _fromPosition;
    private Vector3   _toPosition;
    private Transform _localTransform;
    private Vector3   _initialLocalPosition;
    private bool      _useLocalTransform;

    protected override void Awake() {
      base.Awake();

      _localTransform = transform;
      _useLocalTransform = _localTransform != RootTransform;
      // RootTransform must be assigned before Awake, because it is read here.
      _initialLocalPosition = RootTransform.localPosition;
      if ( HealthBarTransform == null ) {
        HealthBarTransform = transform;
      }
    }

    public override void StartDeath() {
      _moveToInit = false;
      _movable    = false;
      base.StartDeath();
    }

    /// <summary>
    /// With CanWalk the attack is put off; Update starts it once the monster reaches the start
    /// point.
    /// </summary>
    public override void StartFight( Vector3 fromPosition, Vector3 toPosition ) {
      if ( CanWalk ) {
        _movable       = false;
        _fromPosition = fromPosition;
        _toPosition = toPosition;
        _moveToInit = true;
        StartWalk();
        // Turns to face the start point before walking there.
        Rotate( RootTransform.localPosition, _useLocalTransform ? _initialLocalPosition : _initPosition );
      } else {
        base.StartFight( fromPosition, toPosition );
      }
    }

    public override void StopFight() {
      // The base sets idle and a default rotation; with CanWalk these are replaced right away by
      // walking and facing the next point.
      base.StopFight();
      if ( CanWalk ) {
        _movable    = true;
        _moveToInit = false;
        GenerateNext();
        StartWalk();
        Rotate( RootTransform.localPosition, _nextPosition );
      }
    }

    /// <param name="initPosition">LocalPosition</param>
    public void InitializePosition( Vector3 initPosition ) {
      _movable              = true;
      _moveToInit           = false;
      _initPosition         = initPosition;
      SetTargetDefaultRotation();
      if ( CanWalk ) {
        // The radius is random in 0..1 and the angle is random over the full circle.
        var direction = MapConverter.PolarRad( UnityEngine.Random.Range( 0f, 1f ), UnityEngine.Random.value * 6.283185258507729 ).ToVector3();
        if ( !_useLocalTransform ) {
          direction += _initPosition;
        }
        RootTransform.localPosition = direction;
        GenerateNext();
        StartWalk();
        Rotate( direction, _nextPosition );
      } else {
        if ( !_useLocalTransform ) {
          RootTransform.localPosition = _initPosition;
        }
        StartIdle();
      }
    }

    protected override void Update() {
      if ( CanWalk ) {
        // Return trip runs at double MoveSpeed.
        if ( _moveToInit ) {
          var initPosition = _useLocalTransform ? _initialLocalPosition : _initPosition;
          RootTransform.localPosition = Vector3.MoveTowards( RootTransform.localPosition, initPosition, MoveSpeed * 2f * Time.deltaTime );
          // MoveTowards lands exactly on the target when it is within one step, so this near-exact
          // comparison does match.
          if ( Equals( RootTransform.localPosition, initPosition ) ) {
            _moveToInit = false;
            base.StartFight( _fromPosition, _toPosition );
          }
        }

        if ( _movable ) {
          // The wait counts down; while it is positive the monster stands still.
          _waitTime  -= Time.deltaTime;
          var waitState = _waitState;
          _waitState = _waitTime > 0f;
          // _waitTime starts at 0, so the first walk begins on the first frame after
          // InitializePosition.
          if ( _waitTime < 0f ) {
            RootTransform.localPosition = Vector3.MoveTowards( RootTransform.localPosition, _nextPosition, MoveSpeed * Time.deltaTime );
            if ( Equals( RootTransform.localPosition, _nextPosition ) ) {
              _waitTime = Random.Range( WaitTimeMin, WaitTimeMax );
              // On arrival: pick a wait between WaitTimeMin and WaitTimeMax, choose the next
              // point, face it, and go idle.
              GenerateNext();
              Rotate( RootTransform.localPosition, _nextPosition );
              StartIdle();
            }
          }

          // Walk is triggered once, on the frame the wait runs out.
          if ( waitState && !_waitState ) {
            StartWalk();
          }
        }
      }

      // Always runs, so rotation, pending triggers and post-update listeners continue while
      // standing or dead.
      base.Update();
    }

    private void GenerateNext() {
      // Radius is random from MoveRadiusMin to MoveRadiusMax and the angle is random over the full
      // circle.
      _nextPosition = MapConverter.PolarRad( Random.Range( MoveRadiusMin, MoveRadiusMax ), Random.value * 360 * Mathf.Deg2Rad ).ToVector3();
      if ( !_useLocalTransform ) {
        _nextPosition += _initPosition;
      }
    }

    /// <summary>
    /// Compares each axis within float.Epsilon.
    /// </summary>
    private bool Equals( Vector3 left, Vector3 right ) {
      return System.Math.Abs( left.x - right.x ) <= float.Epsilon &&
             System.Math.Abs( left.y - right.y ) <= float.Epsilon &&
             System.Math.Abs( left.z - right.z ) <  float.Epsilon;
    }
  }
}
