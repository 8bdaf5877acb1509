// Stands in for the Spine runtime for Unity (Spine.Unity): a skeleton animation in the UI.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        private AnimationState _animationState;

        public AnimationState AnimationState
        {
            get { return _animationState ?? (_animationState = new AnimationState()); }
        }
    }
}
