// Stands in for the Spine runtime for Unity (Spine.Unity): a skeleton animation in the scene. The
// skeleton art is missing, so its data is a blank placeholder.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        private SkeletonDataAsset _skeletonDataAsset;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return _skeletonDataAsset ?? (_skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>()); }
        }
    }
}
