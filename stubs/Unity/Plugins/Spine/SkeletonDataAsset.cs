// Stands in for the Spine runtime for Unity (Spine.Unity): the asset holding a skeleton's data.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        private readonly SkeletonData _skeletonData = new SkeletonData();

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return _skeletonData;
        }
    }
}
