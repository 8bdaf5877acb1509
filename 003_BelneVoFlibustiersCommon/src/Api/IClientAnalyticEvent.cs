/*
 * Marks a message that the client reports to the server as an analytics event.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public interface IClientAnalyticEvent
    {
    }
}
