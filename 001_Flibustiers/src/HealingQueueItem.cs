/*
 * Shows one auto-heal queue entry. Init stores the data, points the TimerWidget at its timer,
 * clones the troop template once per troop in progress, then calls OpenFullView. OpenFullView is a
 * toggle and the view starts closed, so the first Init expands it while a second Init on the same
 * instance collapses it.
 */
using Binding;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class HealingQueueItem : APropertyBindableBehaviour
{
    [SerializeField]
    private TimerWidget _timerWidget;

    [SerializeField]
    private Transform _troopsContainer;

    [SerializeField]
    private TroopItem _troopItem;

    [Header("For anims")]

    [SerializeField]
    private Transform _arrow;

    [SerializeField]
    private CanvasGroup _detailedInfo;

    [SerializeField]
    private CanvasGroup _frame;

    [SerializeField]
    private UnityEngine.UI.Extensions.ScalableVerticalLayoutGroup _verticalLayout;

    private AutoHealArmyData _data;
    private bool _isFullViewOpened;


    [Bindable]
    private TimerInfo Timer { get { return null; } }

    public void Init(AutoHealArmyData data)
    {
        _data = data;
        _timerWidget.Initialize(data.TimerId);
        FillUnits();
        OpenFullView();
    }

    private void FillUnits()
    {
        // The container is emptied first so repeated fills don't duplicate troops.
        _troopsContainer.ClearChilds();
        IList<Troop> troops = _data.InProgress.Troops;
        foreach (Troop troop in troops)
        {
            TroopItem item = Instantiate(_troopItem, _troopsContainer, false);
            item.Initialize(troop, true);
            item.gameObject.SetActive(true);
        }
    }

    public void Boost()
    {
        _timerWidget.Boost();
    }

    public void OpenFullView()
    {
        _isFullViewOpened = !_isFullViewOpened;
        // Running tweens are killed first, so quick repeated toggles restart cleanly instead of
        // stacking. Vector3.back is (0,0,-1), so opening targets z 90 and closing targets z -90.
        _arrow.DOKill();
        _arrow.DORotate(Vector3.back * 90 * (_isFullViewOpened ? -1 : 1), 0.3f).
            SetEase(Ease.InOutSine);

        _detailedInfo.DOKill();
        _detailedInfo.transform.DOKill();
        // The layout refreshes on every tween update, so siblings follow the panel's height as it
        // scales.
        _detailedInfo.transform.DOScaleY(_isFullViewOpened ? 1 : 0, 0.3f).
            OnUpdate(_verticalLayout.UpdateGroup);

        _detailedInfo.DOFade(_isFullViewOpened ? 1 : 0, 0.15f).
            SetEase(_isFullViewOpened ? Ease.InOutCirc : Ease.InOutSine);

        _frame.DOKill();
        _frame.DOFade(_isFullViewOpened ? 1 : 0, 0.15f).
            SetEase(_isFullViewOpened ? Ease.InOutCirc : Ease.InOutSine);
    }
}
