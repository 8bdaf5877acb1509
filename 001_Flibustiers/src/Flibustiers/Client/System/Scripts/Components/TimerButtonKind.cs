/*
 * Timer button kinds: boost, ask for help, or free.
 */
namespace Flibustiers.Client.System.Scripts.Components
{
  public enum TimerButtonKind
  {
    Boost,
    AskForHelp,
    Free
  }
}
