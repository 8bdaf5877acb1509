/*
 * Drives loading of the kingdoms map while this object is enabled. Enabling starts a coroutine
 * that waits two frames and then loads the map, and disabling stops it. Destroying the root clears
 * the game's kingdoms reference.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class KingdomsMapRoot : RootBase
{
    Coroutine _coroutine;

    protected override void Awake()
    {
        base.Awake();
        AddChild(this.gameObject);
    }
    
    void OnDisable()
    {
        StopLoad();
    }

    void OnEnable()
    {
        StartLoad();
    }

    void StopLoad()
    {
        // Unloading depends on a recorded coroutine. _coroutine is not cleared when LoadView
        // finishes, so a completed load is still unloaded on disable.
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine=null;

            if (Game.State.KingdomsMapManager.Loaded)
            {
                Game.State.KingdomsMapManager.Unload();
            }
        }
    }

    void StartLoad()
    {
        StopLoad();
        _coroutine=StartCoroutine(LoadView());
    }

    IEnumerator LoadView()
    {
        yield return null;
        yield return null;
        Game.State.KingdomsMapManager.Load();
    }

    void OnDestroy()
    {
        Game.Internal.Kingdoms = null;
    }
}
