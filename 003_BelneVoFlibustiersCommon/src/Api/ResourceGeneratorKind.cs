/*
 * Generator kinds as the plain ints the cell messages carry; NoResources is the empty generator.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public static class ResourceGeneratorKind
    {
        public const int NoResources = (int)KingdomCellGeneratorType.EmptyGenerator;
    }
}
