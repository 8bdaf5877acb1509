/*
 * Drives a march unit's animator triggers and turns RootTransform toward a target rotation. Each
 * Start method sets one trigger through SetTrigger, which first resets all four so only the latest
 * is pending. If the Animator is not initialized yet, the trigger is stored and Update retries it
 * each frame. Update turns RootTransform at most RotationSpeed degrees per second toward
 * _targetRotation, then fires _onPostUpdate so subscribers run after the turn. The signal is bound
 * to a lifetime defined in Awake and terminated in OnDestroy.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Components {
  public class MapViewMarchAnimationComponent : MonoBehaviour {
    public Transform RootTransform;
    public Vector3   DefaultRotationMin = new Vector3( 0, 180, 0 );
    public Vector3   DefaultRotationMax = new Vector3( 0, 180, 0 );
    public Axis3     Axis               = Axis3.Y;
    [Tooltip("Degrees per second")]
    public float     RotationSpeed      = 360f;

    public Animator Animator;
    public string   IdleTrigger;
    public string   AttackTrigger;
    public string   DeathTrigger;
    public string   WalkTrigger;

    private LifetimeDefinition _lifetimeDefinition;
    private Signal             _onPostUpdate;
    private Quaternion         _targetRotation;
    private string             _targetTrigger;
    bool                       _needInitialize;

    protected virtual void Awake() {
      _lifetimeDefinition = Lifetimes.Define( EternalLifetime.Instance, null );
      _onPostUpdate       = new Signal( _lifetimeDefinition.Lifetime );
      if ( RootTransform != null ) {
        // Starts the target at the current rotation so Update does not turn the model before any
        // command.
        _targetRotation = RootTransform.localRotation;
      }
    }

    private void OnDestroy() {
      _lifetimeDefinition.Terminate();
    }

    private void OnDisable() {
      StopFightInternal( false );
    }

    /// <summary>
    /// The listener runs from Update after the rotation step, and only while RootTransform is
    /// assigned; it is subscribed under the given lifetime.
    /// </summary>
    public void SubscribeOnPostUpdate( Lifetime lifetime, Action listener ) {
      _onPostUpdate.Subscribe( lifetime, listener );
    }

    public virtual void StopFight() {
      StopFightInternal( true );
    }

    public virtual void StartFight( Vector3 fromPosition, Vector3 toPosition ) {
      SetTrigger( AttackTrigger );
      Rotate( fromPosition, toPosition );
    }

    public virtual void StartDeath() {
      SetTrigger( DeathTrigger );
    }

    public virtual void StartIdle() {
      SetTrigger( IdleTrigger );
    }

    public virtual void StartWalk() {
      SetTrigger( WalkTrigger );
    }

    /// <summary>
    /// Does nothing without an Animator, so the rotation is not reset in that case either.
    /// </summary>
    protected virtual void StopFightInternal( bool enable ) {
      if ( Animator != null ) {
        SetTrigger( IdleTrigger );
        SetTargetDefaultRotation();
      }
    }

    protected virtual void SetTargetDefaultRotation() {
      // Picks a random point on the line from min to max, e.g. min (0,150,0), max (0,210,0) and
      // value 0.5 give (0,180,0).
      _targetRotation = Quaternion.Euler( DefaultRotationMin + ( DefaultRotationMax - DefaultRotationMin ) * UnityEngine.Random.value );
    }

    protected void SetTrigger( string trigger ) {
      if ( Animator != null ) {
        _targetTrigger = trigger;
        // The trigger is kept in _targetTrigger and applied by Update once the Animator is ready.
        if ( !Animator.isInitialized ) {
          _needInitialize = true;
        } else {
          _needInitialize = false;
          ResetTrigger( IdleTrigger );
          ResetTrigger( AttackTrigger );
          ResetTrigger( DeathTrigger );
          ResetTrigger( WalkTrigger );
          
          // A null or empty trigger only clears the pending ones.
          if ( !string.IsNullOrEmpty( trigger ) ) {
            Animator.SetTrigger( trigger );
          }
        }
      }
    }

    protected void ResetTrigger( string trigger ) {
      if ( !string.IsNullOrEmpty( trigger ) ) {
        Animator.ResetTrigger( trigger );
      }
    }

    protected void Rotate( Vector3 from, Vector3 to ) {
      // Heading in the XZ plane: a target along +X gives -90 degrees, and one along +Z gives -180.
      var angle             = Mathf.Atan2( to.z - from.z, to.x - from.x );
      var rotateDegrees     = -angle * Mathf.Rad2Deg - 90f;
      var targetRotation    = Quaternion.identity;
      switch ( Axis ) {
        case Axis3.X:
          targetRotation.eulerAngles = new Vector3( rotateDegrees, 0f, 0f );
          break;
        case Axis3.Y:
          targetRotation.eulerAngles = new Vector3( 0f, rotateDegrees, 0f );
          break;
        case Axis3.Z:
          targetRotation.eulerAngles = new Vector3( 0f, 0f, rotateDegrees );
          break;
      }

      _targetRotation = targetRotation;
    }

    protected virtual void Update() {
      if ( RootTransform != null ) {
        // Step is capped per frame, e.g. 360 degrees per second at 60 fps turns at most 6 degrees
        // a frame.
        RootTransform.localRotation = Quaternion.RotateTowards( RootTransform.localRotation, _targetRotation, RotationSpeed * Time.deltaTime );
        if ( _needInitialize ) {
          SetTrigger( _targetTrigger );
        }
        _onPostUpdate.Fire();
      }
    }
  }
}
