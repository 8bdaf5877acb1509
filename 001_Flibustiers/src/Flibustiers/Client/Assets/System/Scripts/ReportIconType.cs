/*
 * Eighteen report icon kinds with None at 0; each attack, defence, espionage and joint-attack pair
 * lists the success before the failure.
 */
namespace Flibustiers.Client.Assets.System.Scripts
{
  public enum ReportIconType
  {
    None,
    SuccessfulAttack,
    FailedAttack,
    SuccessfulDefence,
    FailedDefence,
    SuccessfulEspionage,
    FailedEspionage,
    SuccessfulGathering,
    ReceivedTradeConvoy,
    ReinforcementSend,
    ReinforcementRecieved,
    SuccessfulDefenceEspionage,
    FailedDefenceEspionage,
    MarchPurposeMismatchKind,
    SuccessfulJointAttack,
    FailedJointAttack,
    SuccessfulDefenceJointAttack,
    FailedDefenceJointAttack
  }
}
