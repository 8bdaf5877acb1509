// Stands in for the Spine runtime for Unity (Spine): the animations playing on a skeleton's tracks.
// With no skeleton art there is nothing to play.
namespace Spine
{
    public class AnimationState
    {
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
        }
    }
}
