/*
 * Moves the animated object in a straight line toward a point supplied by an IPathProvider
 * component on the same object. OnStateEnter fetches the target and speed once and sets _isMoving.
 * OnStateUpdate then steps the transform each frame and reports the heading to the provider. On
 * arrival it snaps to the target, fires the off-state trigger and restores the provider's default
 * direction. Without a provider or a usable target, the off-state trigger fires at once.
 */
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.City
{
    public class RunByPathStateBehaviour : StateMachineBehaviour
    {
        public interface IPathProvider
        {
            Vector3 GetTargetPoint();

            float GetSpeed();

            void SetDirection(Vector3 direction);

            void SetDefaultDirection();
        }

        [SerializeField] private string _offStateTrigger;

        private Vector3 _targetPoint;

        private float _speed;

        private Vector3 _direction;

        private bool _isMoving;

        public override void OnStateEnter(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex
        )
        {
            var pathProvider = animator.gameObject.GetComponent<IPathProvider>();
            if (pathProvider == null)
            {
                Debug.LogError(
                    "[RunByPathStateBehaviour] - Can not find PathProvider on GO"
                );
                animator.SetTrigger(_offStateTrigger);
                return;
            }

            // Нужно для того чтобы ни в коем случае не выгрепалось нулевого вектора
            for (var i = 0; i < 10; i++)
            {
                _targetPoint = pathProvider.GetTargetPoint();
                _direction = (_targetPoint - animator.transform.position).normalized;
                if (_direction != Vector3.zero)
                {
                    break;
                }
            }

            if (_direction == Vector3.zero)
            {
                animator.SetTrigger(_offStateTrigger);
                _isMoving = false;
                return;
            }

            _speed = pathProvider.GetSpeed();

            _isMoving = true;
        }

        public override void OnStateUpdate(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex
        )
        {
            // _isMoving stays false after arrival or a failed start, so later updates in the same state
            // do nothing.
            if (!_isMoving)
            {
                return;
            }

            var transform = animator.transform;
            var delta = _direction * _speed * Time.deltaTime;
            // Squared lengths are compared to avoid square roots. With speed 2 and a 0.02 s frame
            // the step is 0.04, so a target 0.03 away is snapped to instead of overshot.
            if ((transform.position - _targetPoint).sqrMagnitude < delta.sqrMagnitude)
            {
                transform.position = _targetPoint;
                animator.SetTrigger(_offStateTrigger);
                animator.gameObject.GetComponent<IPathProvider>().SetDefaultDirection();
                _isMoving = false;
            }
            else
            {
                transform.position += delta;
                animator.gameObject.GetComponent<IPathProvider>().SetDirection(_direction);
            }
        }
    }
}
