namespace BelneVo.Flibustiers.Client.Api.Lifetimes
{
    /// <summary>The lifetime that never ends; actions added to it are never run.</summary>
    public sealed class EternalLifetime : Lifetime
    {
        public static readonly Lifetime Instance = new EternalLifetime();

        private EternalLifetime() : base(true)
        {
        }
    }
}
