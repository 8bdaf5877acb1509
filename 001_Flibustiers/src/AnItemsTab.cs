/*
 * Gives tabs that show lists of item widgets a shared base, with the list work itself passed on to
 * the static AnItemsPanel helpers. The tab's own role is to keep the ScrollRect position across
 * popups and to register the items container with the FPS manager while the tab is enabled.
 * PopupWillShown saves the scroll position and OnEnable restores it. The Refill, Fill and async
 * fill paths raise OnItemsRefilled when they finish. Reset and Prefill do not raise it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Analytics;
using BelneVo.Shared;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public abstract class AnItemsTab : ATab
{
    [SerializeField] protected Transform _itemsContainer;
    /// <summary>
    /// Passed as the separator to the Refill and Fill helpers of AnItemsPanel.
    /// </summary>
    [SerializeField] protected GameObject _layoutSeparator;
    [SerializeField] protected ScrollRect _scrollRect;

    public Action OnItemsRefilled;
    /// <summary>
    /// Scroll position that OnEnable restores. It starts at (0,1), which is the top of a vertical
    /// ScrollRect.
    /// </summary>
    private Vector2 _scrollViewNormalizedPozition = Vector2.up;

    public Transform ItemsContainer => _itemsContainer;

    /// <summary>
    /// Non-null only while the tab is enabled. The action added in OnEnable sets it back to null
    /// when the lifetime terminates.
    /// </summary>
    private LifetimeDefinition _scrollLifetimeDefinition;
    
    private void OnDisable()
    {
        if (_scrollLifetimeDefinition != null)
        {
            _scrollLifetimeDefinition.Terminate();
        }
    }

    protected override void OnEnable()
    {
        // The position is restored before base.OnEnable runs, so the base enable logic already
        // sees the saved scroll offset.
        if (_scrollRect != null)
        {
            _scrollRect.normalizedPosition = _scrollViewNormalizedPozition;
        }

        base.OnEnable();

        // Ends any registration left over from an earlier enable, so the container is never
        // registered twice.
        if (_scrollLifetimeDefinition != null)
        {
            _scrollLifetimeDefinition.Terminate();
        }
            
        // The lifetime is rooted at EternalLifetime. Only Terminate, from here or from OnDisable,
        // ends the FPS registration.
        _scrollLifetimeDefinition = Lifetimes.Define(EternalLifetime.Instance);
        _scrollLifetimeDefinition.Lifetime.AddAction(() => _scrollLifetimeDefinition = null);
        
        // When Game.FpsManager is null, no registration happens, and the lifetime only clears its
        // own field.
        Game.FpsManager?.RegisterTransformChange(_scrollLifetimeDefinition.Lifetime, _itemsContainer);
    }

    public override void PopupWillShown()
    {
        if (_scrollRect != null)
        {
            // Saves the current offset before the popup covers the tab, so that the next OnEnable
            // returns to the same spot.
            _scrollViewNormalizedPozition = _scrollRect.normalizedPosition;
        }

        // Calls the base DeactivateCore directly, so an override of DeactivateCore in a subclass
        // is skipped here.
        base.DeactivateCore();
    }

    protected void ClearContainer(Transform container)
    {
        AnItemsPanel.ClearContainer(container);
    }

    protected void PrefillItems<TC>(TC prefab, int count)
        where TC : MonoBehaviour
    {
        PrefillItems(_itemsContainer, prefab, count);
    }

    protected void PrefillItems<TC>(Transform itemsContainer, TC prefab, int count)
        where TC : MonoBehaviour
    {
        AnItemsPanel.PrefillItems(itemsContainer, prefab, count);
    }

    protected void ResetItems<TC, TItem>(TC prefab,
        IEnumerable<TItem> itemsData,
        Action<TC, TItem> setItemWidget)
        where TC : MonoBehaviour
    {
        ResetItems(_itemsContainer, prefab, itemsData, setItemWidget);
    }

    protected void ResetItems<TC, TItem>(Transform container,
        TC prefab,
        IEnumerable<TItem> itemsData,
        Action<TC, TItem> setItemWidget)
        where TC : MonoBehaviour
    {
        AnItemsPanel.ResetItems(container, prefab, itemsData, setItemWidget);
    }

    protected void RefillItems<TC, TItem>(TC prefab,
        IEnumerable<TItem> itemsData,
        Action<TC, TItem> setItemWidget)
        where TC : MonoBehaviour
    {
        RefillItems(_itemsContainer, prefab, itemsData, setItemWidget);
    }

    protected void RefillItems<TC, TItem>(Transform container, TC prefab,
        IEnumerable<TItem> itemsData, Action<TC, TItem> setItemWidget)
        where TC : MonoBehaviour
    {
        // Listeners run only after AnItemsPanel has rebuilt the container.
        AnItemsPanel.RefillItems(container, prefab, itemsData, setItemWidget, _layoutSeparator);
        OnItemsRefilled?.Invoke();
    }

    protected void FillItems<TC, TItem>(TC prefab,
        IEnumerable<TItem> itemsData,
        Action<TC, TItem> setItemWidget)
        where TC : MonoBehaviour
    {
        FillItems(_itemsContainer, prefab, itemsData, setItemWidget);
    }

    protected void FillItems<TC, TItem>(Transform container, TC prefab,
        IEnumerable<TItem> itemsData, Action<TC, TItem> setItemWidget)
        where TC : MonoBehaviour
    {
        AnItemsPanel.FillItems(container, prefab, itemsData, setItemWidget, _layoutSeparator);
        OnItemsRefilled?.Invoke();
    }

    protected void FillItemsAsync<TC, TItem>(
        PoolFactory<TC> poolFactory,
        IEnumerable<TItem> itemsData,
        Action<TC, TItem> setItemWidget)
        where TC : MonoBehaviour
    {
        // The coroutine runs on Game.Root rather than on this tab, so it depends on Game.Root
        // staying active and not on this tab.
        Game.Root.StartCoroutine(FillItemsAsyncCoroutine(poolFactory, itemsData, setItemWidget));
    }

    private IEnumerator FillItemsAsyncCoroutine<TC, TItem>(PoolFactory<TC> poolFactory,
        IEnumerable<TItem> itemsData,
        Action<TC, TItem> setItemWidget)
        where TC : MonoBehaviour
    {
        // The sequence is copied to a list, so it is enumerated once and the count is known before
        // the loop starts.
        var data = itemsData.ToList();
        for (int i = 0; i < data.Count; i++)
        {
            var widget = poolFactory.Pop();
            setItemWidget(widget, data[i]);
            widget.gameObject.SetActive(true);
            // The loop yields after indices 0, 3, 6 and so on. For example, 7 items are activated
            // over four frames: 1, then 3, then 3, then the completion callback.
            if (i % 3 == 0) // each 3rd widget
            {
                yield return null;
            }
        }

        OnItemsRefilled?.Invoke();
    }

    protected TWidget SpawnWidget<TWidget>(Transform container, TWidget prefab, bool activate = false)
        where TWidget : MonoBehaviour
    {
        return AnItemsPanel.SpawnWidget(container, prefab, activate);
    }

    protected void ResetScrollPosition(bool isVerticalScroll = true)
    {
        if (_scrollRect != null)
        {
            // Vertical resets to (0,1), which is the top. Horizontal resets to (1,0).
            _scrollRect.normalizedPosition = isVerticalScroll ? Vector2.up : Vector2.right;
        }
    }

    protected void ScrollToItem(RectTransform item)
    {
        // The ScrollRect found here is used only as a presence check. The scroll itself moves
        // _itemsContainer directly.
        var scrollRect = GetComponentInChildren<ScrollRect>(true);
        if (scrollRect != null)
        {
            // Uses the top padding of the VerticalLayoutGroup when one exists, and 0 otherwise.
            float topPadding = _itemsContainer.GetComponent<VerticalLayoutGroup>() != null ? _itemsContainer.GetComponent<VerticalLayoutGroup>().padding.top : 0;
            // Shifts the container up by the absolute item offset plus the padding. An item at y =
            // -250 with padding 20 gives |−230|, so the container moves 230 units up.
            _itemsContainer.localPosition = Vector3.up * Mathf.Abs(item.localPosition.y + topPadding);
        }
    }

    protected IEnumerator WaitEndFrameAndResetScrollPosition(bool isVerticalScroll = true)
    {
        // Waits until the end of the current frame before it sets the position.
        yield return new WaitForEndOfFrame();
        ResetScrollPosition(isVerticalScroll);
    }
}
