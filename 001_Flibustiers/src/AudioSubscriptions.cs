/*
 * Keeps the background music in step with the map: any change to the user's marches or to incoming
 * attacks replays the theme for the current game state, and both subscriptions end with the given
 * lifetime.
 */
using Flibustiers.Client.System.Audio;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

public class AudioSubscriptions
{
    public AudioSubscriptions(Lifetime lifetime)
    {
        Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(lifetime, OnMarchChanged);
        Game.State.MapManager.Context.IncomingAttack.SubscribeOnChanged(lifetime, OnIncomingAttackChanged);
    }

    private void OnIncomingAttackChanged(BelneVo.Flibustiers.Common.Api.MarchId marchId,
        BelneVo.Flibustiers.Common.Api.IncomingAttackChangeAction action)
    {
        PlayNeededMusic();
    }

    private void OnMarchChanged(BelneVo.Flibustiers.Common.Api.MarchInfo newMarch)
    {
        PlayNeededMusic();
    }

    /// <summary>
    /// City state plays the city theme and Kingdom state the world theme; any other state leaves
    /// the music unchanged.
    /// </summary>
    private void PlayNeededMusic()
    {
        switch (Game.Manager.CurrentState)
        {
            case GameState.City:
                Game.Audio.PlayCityTheme();
                break;
            case GameState.Kingdom:
                Game.Audio.PlayWorldTheme();
                break;
        }
    }
}
