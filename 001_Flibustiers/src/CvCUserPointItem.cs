/*
 * Shows one user's row in a CvC points list: name, place, total points and, when the row is
 * expanded, one line per points category. Init stores the points container, builds the category
 * lines, and then rebinds. Init must run before any binding read, because every bindable getter
 * reads _userPoints. OnClick hands the expand toggle to the container, which reports back through
 * the callback it was built with. OpenUserInfo opens the profile of anyone but the logged-in user.
 */
using System;
using System.Linq;
using I2.Loc;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Utils;

public class CvCUserPointItem : APropertyBindableBehaviour
{
    [SerializeField] private Transform _itemsContainer        = null;
    [SerializeField] private GenericBindableWidget _categoryPointsPrefab = null;

    private CvCUserPointsContainer _userPoints;
    
    [Bindable]
    private string UserName => _userPoints.UserInfo.UserName;
    
    [Bindable]
    private string TotalPoints => _userPoints.TotalPoints.ToCommaString();
    
    [Bindable]
    private bool IsRestored => _userPoints.IsRestored;

    [Bindable]
    private bool IsMe => Game.State.StartUserInfo.UserId.Id.Equals(_userPoints.UserInfo.UserId.Id);
    
    [Bindable]
    private UserInfoCropped UserInfo => _userPoints.UserInfo;
    
    [Bindable]
    private string UserPlace { get; set; }

    public void Init(CvCUserPointsContainer userPoints, int userPlace = -1)
    {
        // A non-positive place, such as the default -1, leaves UserPlace as it was, which is null
        // on a fresh item.
        if (userPlace > 0) 
            UserPlace = userPlace.ToString();
        _userPoints = userPoints;
        FillDetailInfo();
        MakeBindReadyAndRebindAll();
    }

    private void FillDetailInfo()
    {
        // Lines are built only when the row is expanded and category data exists; otherwise the
        // container's children are left as they are.
        if (IsRestored && _userPoints.CategoriesPoints != null)
        {
            // Removes the lines from an earlier call so repeated fills do not stack duplicates.
            AnItemsPanel.ClearContainer(_itemsContainer);
            
            // Every enum kind except None gets a line, so a kind with no entry still shows 0;
            // entries match by the kind's int value, and the first match wins.
            foreach (CvcPointsKind kind in Enum.GetValues(typeof(CvcPointsKind)))
            {
                if (kind == CvcPointsKind.None) continue;
                ulong totalPointsEarned = 0;
                CvCPointsEntry pointsEntry = _userPoints.CategoriesPoints.FirstOrDefault(i => i.CvCPointsKind == (int) kind);
                if (pointsEntry != null)
                    totalPointsEarned = pointsEntry.TotalPointsEarned;
                GenericBindableWidget widget =  UnityEngine.Object.Instantiate(_categoryPointsPrefab, _itemsContainer);
                widget.SetValue("Name", kind.GetLocalizedDescription());
                widget.SetValue("Points", totalPointsEarned.ToCommaString());
                // Activating the copy keeps it visible even if the prefab itself is kept inactive.
                widget.gameObject.SetActive(true);
                widget.MakeBindReadyAndRebindAll();
            }
        }
    }

    public void OpenUserInfo()
    {
        if (!IsMe)
        {
            _userPoints.UserInfo.ShowInfo();
        }
    }

    public void OnClick()
    {
        _userPoints.SwitchState();
    }
}
