/*
 * An id that scopes stored data (a ladder, a clan-wars tournament or stage): it names its record.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public interface IScopeLevel
    {
        string GetPersistenceId();
    }
}
