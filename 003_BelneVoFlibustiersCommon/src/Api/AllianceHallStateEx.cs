/*
 * Moves a hall to its next state. BattleForHonor moves to BattleForTax. Every other value,
 * including BattleForTax and unknown ints, goes back to BattleForHonor.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public static class AllianceHallStateEx
    {
        public static int GetNextState(int allianceHallState)
        {
            switch ((AllianceHallState)allianceHallState)
            {
                case AllianceHallState.BattleForHonor:
                    return (int)AllianceHallState.BattleForTax;
                default:
                    return (int)AllianceHallState.BattleForHonor;
            }
        }
    }
}
