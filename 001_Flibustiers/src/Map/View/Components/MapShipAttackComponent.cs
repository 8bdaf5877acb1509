/*
 * Each of three parameterless methods plays one particle system together with its children
 * (Play(true)), and does nothing when that system is unassigned.
 */
using UnityEngine;

namespace Map.View.Components {
  public class MapShipAttackComponent : MonoBehaviour {
    public ParticleSystem ParticleSystem0;
    public ParticleSystem ParticleSystem1;
    public ParticleSystem ParticleSystem2;

    public void OnParticleSystem0() {
      if ( ParticleSystem0 ) {
        ParticleSystem0.Play( true );
      }
    }

    public void OnParticleSystem1() {
      if ( ParticleSystem1 ) {
        ParticleSystem1.Play( true );
      }
    }

    public void OnParticleSystem2() {
      if ( ParticleSystem2 ) {
        ParticleSystem2.Play( true );
      }
    }
  }
}
