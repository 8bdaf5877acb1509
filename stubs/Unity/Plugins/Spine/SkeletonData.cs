// Stands in for the Spine runtime for Unity (Spine): a skeleton's setup data (blank: no art ships).
namespace Spine
{
    public class SkeletonData
    {
        public float height { get; private set; }
    }
}
