/*
 * Button whose bound IsLoadingState drives its look. Init parents it and starts it loading;
 * InitForce starts it idle. Clicks while loading are ignored.
 */
using System;
using Binding;
using UnityEngine;

public class PageLoader : APropertyBindableBehaviour
{
    public class PageLoaderData
    {
        public bool IsLoading;
    }

    [Bindable]
    private bool IsLoadingState { get; set; }
    public Action OnClick;

    public void Init(Transform parenTransform)
    {
        IsLoadingState = true;
        transform.SetParent(parenTransform, false);
        gameObject.SetActive(true);
        MakeBindReadyAndRebindAll();
    }

    public void InitForce()
    {
        IsLoadingState = false;
        gameObject.SetActive(true);
        MakeBindReadyAndRebindAll();
    }

    public void OnButtonClick()
    {
        if(IsLoadingState) return;
        
        // Loading is set and rebound before OnClick runs, so a second click during the callback is
        // already blocked.
        IsLoadingState = true;
        RebindAll();
        if(OnClick != null) OnClick();
    }

    public void SetLoadingState(bool loading)
    {
        IsLoadingState = loading;
        if (!loading)
        {
            // When loading ends it moves to the last sibling, after anything added under the same
            // parent.
            transform.SetAsLastSibling();
        }
        RebindAll();
    }
}
