/*
 * Bindable list entry for one selectable avatar in the avatar change list. SelectItem reports the
 * entry to the handler set in OnItemSelect.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using UnityEngine;

public class PlayerChangeUserpicItem : APropertyBindableBehaviour
{
    public Action<PlayerChangeUserpicItem> OnItemSelect;

    #region Binding
    [Bindable]
    private AsyncSprite AvatarSprite { get; set; }
    [Bindable]
    private bool IsSelected { get; set; }
    #endregion

    public void Init()
    {
    }


    public void SelectItem()
    {
        // With no handler assigned, selecting the entry does nothing.
        if (OnItemSelect != null)
            OnItemSelect(this);
    }
}
