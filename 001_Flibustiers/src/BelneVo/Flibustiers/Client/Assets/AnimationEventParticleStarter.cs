/*
 * Forwards parameterless Play and Stop calls to one serialized particle system, a form that Unity
 * animation events can call.
 */
using UnityEngine;


namespace BelneVo.Flibustiers.Client.Assets
{
    public class AnimationEventParticleStarter : MonoBehaviour
    {
        [SerializeField] private ParticleSystem _particles;

        public void Play()
        {
            _particles.Play();
        }

        public void Stop()
        {
            _particles.Stop();
        }
    }
}
