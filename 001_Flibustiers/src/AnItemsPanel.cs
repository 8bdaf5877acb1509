/*
 * Builds and refreshes lists of UI widgets under a container Transform, in three ways. RefillItems
 * destroys every existing child and spawns fresh clones. ResetItems reuses the existing children
 * of the widget type, spawns more when they run out, and hides the rest. PrefillItems spawns
 * hidden clones ahead of time for that reuse. Every filling path first gives a scroll view's
 * viewport a Graphic if it lacks one, then clones widgets through SpawnWidget, sets each one's
 * data and rebinds it before showing it.
 */
using Flibustiers.Client.System.Scripts.Components.GUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Binding;

public abstract class AnItemsPanel : APropertyBindableBehaviour
{
    [SerializeField]
    protected Transform _itemsContainer;

    /// <summary>
    /// Clears first, so the container holds only the new items and their separators afterwards.
    /// </summary>
    public static void RefillItems<TC, Item>
        (Transform itemsContainer, TC prefab, IEnumerable<Item> itemsData, Action<TC, Item> setItemWidget, GameObject separator = null, int separatorMultiple = -1)
        where TC : MonoBehaviour
    {
        ClearContainer(itemsContainer);
        FillItems(itemsContainer, prefab, itemsData, setItemWidget, separator, separatorMultiple);
    }

    protected void RefillItems<TC, Item>
        (TC prefab, IEnumerable<Item> itemsData, Action<TC, Item> setItemWidget, GameObject separator = null, int separatorMultiple = -1)
        where TC : MonoBehaviour
    {
        RefillItems(_itemsContainer, prefab, itemsData, setItemWidget, separator, -1);
    }

    protected void FillItems<TC, Item>
        (TC prefab, IEnumerable<Item> itemsData, Action<TC, Item> setItemWidget, GameObject separator = null, int separatorMultiple = -1)
        where TC : MonoBehaviour
    {
        FillItems(_itemsContainer, prefab, itemsData, setItemWidget, separator, -1);
    }

    /// <summary>
    /// Hides each child before the Destroy call so it vanishes at once. DetachChildren then
    /// unparents them immediately, so childCount drops to zero before the deferred destruction.
    /// </summary>
    public static void ClearContainer(Transform container)
    {
        foreach (Transform child in container)
        {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        container.DetachChildren();
    }

    public static void FillItems<TC, Item>
        (Transform itemsContainer, TC prefab, IEnumerable<Item> itemsData, Action<TC, Item> setItemWidget, GameObject separator = null, int separatorMultiple = -1)
        where TC : MonoBehaviour
    {
        // The item list is materialised once so the data is enumerated a single time and the last
        // index is known for the separator check.
        AddEmptySpriteToViewport(itemsContainer);
        var items = itemsData.ToList();
        for (var i = 0; i < items.Count; i++)
        {
            var item = SpawnWidget(itemsContainer, prefab);
            // The caller's setter fills the widget before bindings are rebuilt, so bound
            // properties read the new data. The widget starts inactive from SpawnWidget and is
            // shown only after this.
            setItemWidget(item, items[i]);
            (item as APropertyBindableBehaviour)?.MakeBindReadyAndRebindAll();

            item.gameObject.SetActive(true);

            if (separator == null)
                continue;
            // With a multiple set, a separator follows every separatorMultiple-th item. Without one,
            // separators go between items but not after the last.
            if (separatorMultiple != -1 && (i + 1) % separatorMultiple != 0 || i == items.Count - 1)
                continue;
            // Example: with separatorMultiple 3 and 7 items, separators follow items 3 and 6 only.
            // With -1 and 3 items, they follow items 1 and 2.
            Instantiate(separator, itemsContainer, false);
        }
    }

    /// <summary>
    /// Leaves count hidden widgets in the container, which ResetItems later finds by component and
    /// reuses. The container is hidden while they are spawned.
    /// </summary>
    public static void PrefillItems<TC>(Transform itemsContainer, TC prefab, int count) where TC : MonoBehaviour
    {
        itemsContainer.gameObject.SetActive(false);
        AddEmptySpriteToViewport(itemsContainer);
        for (var i = 0; i < count; i++)
        {
            SpawnWidget(itemsContainer, prefab).gameObject.SetActive(false);
        }
        itemsContainer.gameObject.SetActive(true);
    }

    public static void ResetItems<TC, Item>(Transform itemsContainer, TC prefab, IEnumerable<Item> itemsData, Action<TC, Item> setItemWidget) where TC : MonoBehaviour
    {
        itemsContainer.gameObject.SetActive(false);
        AddEmptySpriteToViewport(itemsContainer);
        var index = 0;
        // The child count is read once, so widgets spawned during the loop are not scanned as
        // reusable.
        var size = itemsContainer.childCount;
        TC item = null;
        foreach (var itemData in itemsData)
        {
            // Scans children in order for the next one that carries a TC. Children without it are
            // hidden and passed over.
            while (index < size)
            {
                var child = itemsContainer.GetChild(index);
                var c = child.GetComponent<TC>();
                index++;
                if (c == null)
                {
                    child.gameObject.SetActive(false);
                    continue;
                }
                item = c;
                break;
            }
            if (item == null)
                item = SpawnWidget(itemsContainer, prefab);
            setItemWidget(item, itemData);
            (item as APropertyBindableBehaviour)?.MakeBindReadyAndRebindAll();

            item.gameObject.SetActive(true);
            // Cleared so that, once the existing children run out, the next data entry spawns a
            // new widget instead of reusing the previous one.
            item = null;
        }
        // Example: 5 reusable children and 3 data entries leave children 3 and 4 hidden. With 7
        // entries, two new widgets are appended.
        for (; index < size; index++)
        {
            itemsContainer.GetChild(index).gameObject.SetActive(false);
        }
        itemsContainer.gameObject.SetActive(true);
    }

    public static TWidget SpawnWidget<TWidget>(Transform container, TWidget prefab, bool activate = false) where TWidget : MonoBehaviour
    {
        // The prefab is deactivated so the clone is created inactive; the prefab itself stays
        // inactive afterwards.
        prefab.gameObject.SetActive(false);
        var item = Instantiate(prefab, container, false);
        if (activate)
        {
            item.gameObject.SetActive(true);
        }
        return item;
    }

    private static void AddEmptySpriteToViewport(Transform itemsContainer)
    {
        // The viewport is taken as the container's parent. The ScrollRect may sit on the viewport
        // itself or on its parent.
        var viewport = itemsContainer.parent;
        var scrollView = viewport.GetComponent<ScrollRect>();
        if (scrollView == null && viewport.parent != null)
            scrollView = viewport.parent.GetComponent<ScrollRect>();
        if (scrollView != null)
        {
            if (viewport.gameObject.GetComponent<Graphic>() == null)
                viewport.gameObject.AddComponent<EmptyGraphic>();
        }
    }

}
