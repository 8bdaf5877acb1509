/*
 * Holds one user's CvC points and whether that user's row is expanded (IsRestored). A row starts
 * collapsed, and SwitchState flips the flag and then calls the owner's callback. Null points data
 * gives a total of zero and null categories.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

public class CvCUserPointsContainer 
{
    public readonly UserInfoCropped UserInfo;
    
    private readonly CvCUserPointsByCategories _userPointsData;

    public ulong TotalPoints => (ulong)(_userPointsData == null ? 0 : _userPointsData.TotalSum);
    
    public List<CvCPointsEntry> CategoriesPoints { get; private set; }
    
    private Action _onStateChanged;
    
    public bool IsRestored { get; private set; }
    
    public CvCUserPointsContainer(CvCUserPointsByCategories userPoints, UserInfoCropped userInfo, Action onStateChanged)
    {
        IsRestored = false;
        _userPointsData = userPoints;
        CategoriesPoints = userPoints?.Points;
        UserInfo = userInfo;
        _onStateChanged = onStateChanged;
    }

    public void SwitchState()
    {
        // A user with a zero total, including one with null data, can never be expanded.
        if (TotalPoints == 0) return;
        IsRestored = !IsRestored;
        
        if(IsRestored && CategoriesPoints == null)
            _onStateChanged();
        else
            _onStateChanged();
    }
}
