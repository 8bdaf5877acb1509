/*
 * Displays one daily quest as a bindable list row. Init stores the quest info, drops the row for
 * expired or claimed quests, maps the quest state to a button state and rebinds. The bound
 * properties read that info plus the shared game state, timers and time source on every rebind.
 * Button handlers send start or collect requests, open the boost shop for the quest timer, or
 * toggle a panel that is rebuilt from the quest's reward items each time it opens.
 */
using System;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.Serialization;

public class DailyQuests_Item : APropertyBindableBehaviour
{
    public DailyQuestInfo _questInfo;

    [SerializeField]
    private Transform _itemsContainer;

    public DailyQuests_RewardLine _rewardItem;

    private bool _rewardIsVisible;

    /// <summary>
    /// Holds Start, the enum's first value, until FillInfo assigns a state.
    /// </summary>
    private QuestButtonState _questButtonState;

    [Bindable]
    private string QuestName => ScriptLocalization.Get(_questInfo.LocalizationKey);

    [Bindable]
    private string QuestType => _questInfo.QuestRarity.GetLocalizedName();

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    private Enum QuestTypeForImage => _questInfo.QuestRarity;

    [Bindable(ReturnType = typeof(DailyQuestKind))]
    private Enum QuestIconByKind => _questInfo.QuestKind;

    [Bindable]
    private string QuestDuration => _questInfo.DurationInSeconds.ToTimeString();

    [Bindable]
    private bool RewardPanelIsVisible => _rewardIsVisible;

    [Bindable]
    private bool QuestInProgress => _questButtonState == QuestButtonState.Boost;

    /// <summary>
    /// Start stays disabled while the shared quest state reports an active quest of this kind.
    /// </summary>
    [Bindable]
    private bool ButtonStartIsEnable => !Game.State.DailyQuests.HaveActiveQuestForKind(_questInfo.QuestKind);

    [Bindable(ReturnType = typeof(QuestButtonState))]
    private Enum ButtonState => _questButtonState;

    [Bindable]
    private string QuestTimeRemain
    {
        get
        {
            if (_questInfo == null || _questInfo.TimerId == null)
                return string.Empty;
            else
                return _questInfo.TimerId.ToTimerStr();
        }
    }

    [Bindable]
    private float QuestProgress
    {
        get
        {
            if (_questInfo == null || _questInfo.TimerId == null)
                return 0f;
            else
            {
                var timerInfo = Game.Timers.GetTimerInfo(_questInfo.TimerId);
                // The percentage is scaled by 0.01 for the bar, so 40 becomes 0.4; a missing timer
                // info yields 0 through the null-conditional and the ?? fallback.
                return timerInfo?.PercentsCompleted(Game.TimeSource) * 0.01f ?? 0f;
            }
        }
    }

    [Bindable]
    private Quaternion RotateOpenStatusIcon
    {
        get
        {
            Quaternion newRotation = Quaternion.identity;
            // Turns the open indicator by -90 degrees about Z while rewards are shown, and back to
            // 0 when they are hidden.
            newRotation.eulerAngles = new Vector3(0, 0, _rewardIsVisible ? -90 : 0);
            return newRotation;
        }
    }

    public DailyQuestInfo QuestInfo
    {
        // Only stores the value; unlike Init it neither checks the state nor rebinds.
        set { _questInfo = value; }
    }

    public void Init(DailyQuestInfo questInfo)
    {
        _questInfo = questInfo;
        // Expired and claimed quests get no row; the return keeps FillInfo and binding from
        // running on a destroyed object.
        if (_questInfo.QuestState == DailyQuestState.Expired || _questInfo.QuestState == DailyQuestState.ClaimReward)
        {
            Destroy(gameObject);
            return;
        }

        FillInfo();
        MakeBindReadyAndRebindAll();
    }

    private void FillInfo()
    {
        // States without a case here, such as Expired or ClaimReward, keep the previous button
        // state.
        switch (_questInfo.QuestState)
        {
            case DailyQuestState.Enough:
                _questButtonState = QuestButtonState.Start;
                break;
            case DailyQuestState.InProgress:
                _questButtonState = QuestButtonState.Boost;
                break;
            case DailyQuestState.Completed:
                _questButtonState = QuestButtonState.Claim;
                break;
        }
    }

    public void StartClick()
    {
        Game.Rpc.StartDailyQuest(new DailyQuestId(_questInfo.QuestId.Id)).Then(ack =>
        {
            Game.Audio.Play(AudioId.QuestStartButton);
        });

        // This check runs right after the request is sent, not in its callback, so the row flips
        // to Claim locally without waiting for the server.
        if (Game.State.VipStatusManager.CanAutoFinishQuest(_questInfo.QuestKind))
        {
            _questInfo.QuestState = DailyQuestState.Completed;
            FillInfo();
            MakeBindReadyAndRebindAll();
        }
    }

    public void BoostClick()
    {
        var boostTab = Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems);
        boostTab.Open(_questInfo.TimerId);
    }

    public void ClaimClick()
    {
        // The row is destroyed at once, without waiting for the request's reply.
        Game.Rpc.CollectDailyQuest(new DailyQuestId(_questInfo.QuestId.Id));
        Destroy(gameObject);
    }
    
    public void OnItemClick_ShowOrHideRewardPanel()
    {
        _rewardIsVisible = !_rewardIsVisible;
        
        if (_rewardIsVisible)
        {
            // Old lines are removed first so that reopening does not stack a second copy of the
            // rewards; closing only flips the flag that RewardPanelIsVisible exposes.
            ClearRwardsContainer(_itemsContainer);
            _itemsContainer.FillItems(_rewardItem, _questInfo.RewardContainer.Items, OnFilledRewardItem);
        }
        
        RebindAll();
    }
    
    private void OnFilledRewardItem(DailyQuests_RewardLine rewardLine, InventoryItem item)
    {
        rewardLine.Item = item;
    }
    
    private void ClearRwardsContainer(Transform container)
    {
        var rewards = container.GetComponentsInChildren<DailyQuests_RewardLine>();

        for (int i = 0; i < rewards.Length; i++)
        {
            // Deactivating hides each line at once, because Destroy only takes effect at the end
            // of the frame.
            rewards[i].gameObject.SetActive(false);
            GameObject.Destroy(rewards[i].gameObject);
        }
    }
    
    private enum QuestButtonState
    {
        Start,
        Boost,
        Claim,
        Disable
    }
}
