/*
 * Moves and animates a marching unit along a straight segment. Set stores the endpoints and a
 * progress provider; Update then places MovableRoot by that progress each frame and refreshes the
 * 3D audio. SetAndUpdate places it once from an explicit progress without a provider. StartFight
 * and StopFight switch triggers on all Animators. At most one looping audio source is kept, and
 * KillAudio fades it out before another starts.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Map.Providers;
using UnityEngine;
using Utils;

namespace Map.View {
  public class MapViewMarchPrefab : TransformBehaviour {
    public Transform MovableRoot;
    public Axis3     Axis;
    public bool      LockX;
    public bool      LockY;
    public bool      LockZ;
    public bool      Rotate               = true;
    public float     RotationAnimationScale = 1f;
    public Animator[] Animators;
    public string    AttackTrigger;
    public string    WalkTrigger;
    public string    AttackImmediatelyTrigger;

    private Vector3                       _from;
    private Vector3                       _to;
    private IMarchProgressProvider        _progress;
    private global::Utils.AsyncAudio.AsyncAudioSource _audioSource;

    /// <summary>
    /// Walk is reset first so it cannot override the attack; immediately chooses
    /// AttackImmediatelyTrigger instead of AttackTrigger.
    /// </summary>
    public void StartFight( bool immediately = false ) {
      foreach ( var animator in Animators ) {
        if ( !string.IsNullOrEmpty( WalkTrigger ) ) {
          animator.ResetTrigger( WalkTrigger );
        }

        if ( immediately ) {
          if ( !string.IsNullOrEmpty( AttackImmediatelyTrigger ) ) {
            animator.SetTrigger( AttackImmediatelyTrigger );
          }
        } else {
          if ( !string.IsNullOrEmpty( AttackTrigger ) ) {
            animator.SetTrigger( AttackTrigger );
          }
        }
      }
      // Stops the current loop, e.g. the steps loop from Set, before the battle loop starts;
      // KillAudio nulls the field, so the check below then depends only on Game.Audio.
      KillAudio( true );
      if(Game.Audio != null 
        && _audioSource == null) {
        _audioSource =Game.Audio.Play( AudioId.BattleAnimation, false ).SetLoop( true ).Set3DSettings( new VolumetricAudioSettings( transform, Game.State.MapManager.View.CameraTarget, 0f, 15f ) );
      }
    }

    public void StopFight() {
      foreach ( var animator in Animators ) {
        if ( !string.IsNullOrEmpty( AttackTrigger ) ) {
          animator.ResetTrigger( AttackTrigger );
        }

        if ( !string.IsNullOrEmpty( WalkTrigger ) ) {
          animator.SetTrigger( WalkTrigger );
        }
      }
      // Stops the battle loop; no steps loop is started again here.
      KillAudio( true );
    }

    public void Set( Vector3 from, Vector3 to, IMarchProgressProvider progressProvider ) {
      _from     = from;
      _to       = to;
      _progress = progressProvider;

      // Both the facing and the steps loop happen only when Rotate is true.
      if ( Rotate ) {
        var angle             = Mathf.Atan2( to.z - from.z, to.x - from.x );
        // A target along +X gives 90 degrees, and one along +Z gives 0.
        var rotateDegrees     = 90f + -angle * Mathf.Rad2Deg;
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

        MovableRoot.localRotation = targetRotation;
        KillAudio( true );
        if(Game.Audio != null 
           && _audioSource == null) {
          _audioSource =Game.Audio.Play( AudioId.BattleStepsLoop, false ).SetLoop( true ).Set3DSettings( new VolumetricAudioSettings( transform, Game.State.MapManager.View.CameraTarget, 0f, 15f ) );
        }
      }
    }

    public void SetAndUpdate( Vector3 from, Vector3 to, float progress ) {
      if ( Rotate ) {
        var angle             = Mathf.Atan2( to.z - from.z, to.x - from.x );
        var rotateDegrees     = 90f + -angle * Mathf.Rad2Deg;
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

        MovableRoot.localRotation = targetRotation;
      }

      // Locked axes keep MovableRoot's current value, e.g. with LockY and y 2 the unit stays at y
      // 2 whatever the endpoints are.
      var localPosition         = MovableRoot.localPosition;
      // Vector3.Lerp clamps progress to 0..1, so 1.3 places the unit at the end point.
      var position          = Vector3.Lerp( from, to, progress );
      if ( LockX ) {
        position.x = localPosition.x;
      }

      if ( LockY ) {
        position.y = localPosition.y;
      }

      if ( LockZ ) {
        position.z = localPosition.z;
      }

      MovableRoot.localPosition = position;
    }

    public void Update() {
      if ( _progress != null ) {
        var localPosition         = MovableRoot.localPosition;
        // The provider's progress is converted to float before interpolating.
        var position          = Vector3.Lerp( _from, _to, ( float )_progress.Progress );
        if ( LockX ) {
          position.x = localPosition.x;
        }

        if ( LockY ) {
          position.y = localPosition.y;
        }

        if ( LockZ ) {
          position.z = localPosition.z;
        }

        MovableRoot.localPosition = position;
        // Audio is refreshed only while a provider is set.
        if ( _audioSource != null ) {
          _audioSource.Update3DSound();
        }
      }
    }

    public void Dispose() {
      StopFight();
      // After Dispose, Update does nothing until Set is called again.
      _progress = null;
      KillAudio( true );
    }

    /// <summary>
    /// Disabling stops the sound but keeps the provider, so movement resumes when the object is
    /// enabled again.
    /// </summary>
    private void OnDisable() {
      KillAudio( true );
    }
    /// <summary>
    /// Every call in this class passes true, so the sound always fades out.
    /// </summary>
    private void KillAudio( bool useFade = false ) {
      if ( _audioSource != null ) {
        _audioSource.Stop( useFade );
        _audioSource = null;
      }
    }
  }
}
