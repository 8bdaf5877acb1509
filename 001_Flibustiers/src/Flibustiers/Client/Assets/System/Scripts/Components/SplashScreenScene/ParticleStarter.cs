/*
 * Plays the particle system on this object whenever the component is enabled and stops it when
 * disabled, in edit mode too. The system reference is cached in Awake.
 */
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.SplashScreenScene
{
    [RequireComponent(typeof(ParticleSystem))]
    [ExecuteInEditMode]
    public class ParticleStarter : MonoBehaviour
    {
        private ParticleSystem _particles;
        
        private void Awake()
        {
            _particles = GetComponent<ParticleSystem>();
        }
        
        private void OnEnable()
        {
            _particles.Play();
        }
        
        private void OnDisable()
        {
            _particles.Stop();
        }        
    }
}
