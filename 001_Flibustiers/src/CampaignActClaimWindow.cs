/*
 * Displays the rewards of a campaign act and, on close, asks the server to claim the act before
 * hiding the window. Open stores the act and the close callback, fills the reward panel with one
 * item widget per loot entry, and schedules show steps on the game timeline at 0, 0.5 and 2
 * seconds. Close sends the claim RPC. Only a true result marks the act as claimed, runs the
 * callback, plays the hide animation and closes the window 0.3 seconds later.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Analytics;
using BelneVo.Flibustiers.Common.Api;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core;
using Object = UnityEngine.Object;

public class CampaignActClaimWindow : TopWindow
{
    [SerializeField]
    private SkeletonGraphic _skeleton;
    private List<InventoryItem> _rewardList;
    [SerializeField]
    private GenericItemWidget _rewardPrefab;
    [SerializeField]
    private Transform _rewardsPanel;
    [SerializeField]
    private CanvasGroup _bottomPanel;
    [SerializeField]
    private Text _text;

    private CampaignActState _act;
    private Action _onClose;

    public CampaignActState ClaimedAct => _act;

    public void Open(CampaignActState act, Action onCloseAction = null)
    {
        Open();

        _act = act;
        _onClose = onCloseAction;
        _rewardList = act.LootBag.Items;
        FillReward();

        InitAnim();
        DoShowAnim();
    }

    public void Close()
    {
        // On a false result nothing here changes, so the window stays open with its status
        // untouched.
        Game.Rpc.ClaimCampaignAct(_act.ActId).Then(ack =>
        {
            if (ack.Result)
            {
                AnalyticsContext.LogCampaignActFinishedEvent(_act.ActId.Id);
                _act.Status = CampaignItemStatus.ClaimReceived;
                _onClose?.Invoke();

                DoHideAnim();
                Game.Timeline.AddAction(() => CloseSelf(), 0.3f);
            }
        });
    }

    private void InitAnim()
    {
        // Fades the text to full opacity over 0.15 seconds, starting after a one-second delay.
        _text.DOFade(1, 0.15f).SetDelay(1);
    }

    private void FillReward()
    {
        // Clearing first keeps widgets from an earlier Open from piling up next to the new ones.
        _rewardsPanel.ClearChilds();

        foreach (var reward in _rewardList)
        {
            var item = Object.Instantiate(_rewardPrefab, _rewardsPanel, false);
            item.Init(reward, false, false);
            item.gameObject.SetActive(true);
        }
    }

    private void DoShowAnim()
    {
        Game.Timeline.AddAction(AnimateEmpty, 0);
        Game.Timeline.AddAction(AnimateShow, 0.5f);
        Game.Timeline.AddAction(AnimateIdle, 2);
    }

    private void DoHideAnim()
    {
        // Removing queued steps stops a pending show step from running after hiding starts. For
        // example, closing within 0.5 seconds would otherwise let AnimateShow fade the panel back
        // in.
        ClearAnimQueue();
        _text.DOFade(0, 0.15f);
        _skeleton.AnimationState.SetAnimation(0, "animation away", false);

        _bottomPanel.DOFade(0, 0.3f);
        _bottomPanel.transform.DOScale(0.9f, 0.15f).SetEase(Ease.InBack);
    }

    private void ClearAnimQueue()
    {
        Game.Timeline.RemoveAllActionOccurrences(AnimateEmpty);
        Game.Timeline.RemoveAllActionOccurrences(AnimateShow);
        Game.Timeline.RemoveAllActionOccurrences(AnimateIdle);
    }
    
    private void AnimateEmpty()
    {
        // Puts the panel at 80% scale and fully transparent, so AnimateShow can scale and fade it
        // in.
        _bottomPanel.transform.localScale = Vector3.one * 0.8f;
        _bottomPanel.alpha = 0;
    }

    private void AnimateShow()
    {
        _skeleton.AnimationState.SetAnimation(0, "animation", false);
        _bottomPanel.transform.DOScale(1f, 0.15f).SetEase(Ease.OutBack);
        _bottomPanel.DOFade(1, 0.2f);
    }

    private void AnimateIdle()
    {
    }
}
