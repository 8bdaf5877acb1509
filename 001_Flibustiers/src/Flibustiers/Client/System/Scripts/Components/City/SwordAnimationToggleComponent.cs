using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.City
{
    /// <summary>
    /// The barracks' sword animation: runs while troops are in training, stands still otherwise.
    /// </summary>
    public class SwordAnimationToggleComponent : MonoBehaviour
    {
        public enum BarracksSwordAnimState
        {
            Inactive,
            Active
        }

        [SerializeField] private Animator _animator;

        public void SetState(BarracksSwordAnimState state)
        {
            if (_animator != null)
            {
                _animator.SetBool("Active", state == BarracksSwordAnimState.Active);
            }
        }
    }
}
