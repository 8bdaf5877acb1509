/*
 * Extension that turns a BattleState into a localized label: Attacker and Defender each look up a
 * fixed localization key, and any other state gives an empty string.
 */
using I2.Loc;

static class ButtleStateEx
{
    public static string GetLocalization(this BattleState state)
    {
        switch (state)
        {
            case BattleState.Attacker:
                return ScriptLocalization.Get("Attack_Stat");
            case BattleState.Defender:
                return ScriptLocalization.Get("Defense_Stat");
            default:
                return string.Empty;
        }
    }
}
