/*
 * Analytics milestones: first and second deposit, tutorial, levels 5 and 10, three retention days,
 * ghost_pier.
 */
namespace Flibustiers.Client.Assets.Scripts.Services.Analytics
{
  public enum DorberoEventKind
  {
    first_deposite,
    second_deposite,
    compete_tutorial,
    reached_level_5,
    reached_level_10,
    day_3_retention,
    day_7_retention,
    day_30_retention,
    ghost_pier
  }
}
