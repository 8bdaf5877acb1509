using System;
using System.Collections;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using Utils;

/// <summary>
/// The game window's fullscreen state, and a watch that reports when it changes, whether the game or
/// the player changed it.
/// </summary>
public static class ScreenUtil
{
    public static bool IsFullscreen
    {
        get { return Screen.fullScreen; }
        set { Screen.fullScreen = value; }
    }

    /// <summary>
    /// Calls onChange in the first frame the fullscreen state differs from the one last seen; disposing
    /// the result stops the watch.
    /// </summary>
    public static IDisposable SubscribeOnChange(Action onChange)
    {
        var coroutine = Game.Run(Watch(onChange));
        return new DisposableAction(() => Game.Root.StopCoroutine(coroutine));
    }

    private static IEnumerator Watch(Action onChange)
    {
        var last = IsFullscreen;
        while (true)
        {
            yield return null;
            if (IsFullscreen != last)
            {
                last = IsFullscreen;
                onChange();
            }
        }
    }
}
