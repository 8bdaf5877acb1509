/*
 * Picks a weighted random integer for an animator parameter each time the state machine or the
 * state is entered. Awake caches the parameter hash and sums the weights once. Each pick then
 * walks the running total of the weights.
 */
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.City
{
    public class RandomizerStateBehaviour : StateMachineBehaviour
    {
        [SerializeField] private string _propertyName;

        [SerializeField] private StateChance[] _chances;

        private int _propertyHash;

        private int _fullWeight;

        private void Awake()
        {
            _propertyHash = Animator.StringToHash(_propertyName);

            foreach (var chance in _chances)
            {
                _fullWeight += chance.Weight;
            }
        }

        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            // For example, weights 1 and 3 give a total of 4 and a value from 0 to 3, so 0 selects
            // the first state and 1 to 3 the second. With a total of 0, nothing is set.
            var value = Random.Range(0, _fullWeight);
            var curValue = 0;
            foreach (var randValue in _chances)
            {
                curValue += randValue.Weight;
                if (value < curValue)
                {
                    animator.SetInteger(_propertyHash, randValue.State);
                    break;
                }
            }
        }

        public override void OnStateEnter(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex
        )
        {
            OnStateMachineEnter(animator, 0);
        }

        [global::System.Serializable]
        private struct StateChance
        {
            public int State;
            public int Weight;
        }
    }
}
