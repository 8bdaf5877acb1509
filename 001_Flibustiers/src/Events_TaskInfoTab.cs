/*
 * Shows the detail tab for one ladder league: goal artwork, a countdown, three checkpoint markers
 * with a progress bar, a points table for tasks, and rewards grouped by checkpoint. Open stores
 * the MyLadderLeagueInfo, resets the scroll and hands the info to OpenWindow. ActivateCore then
 * titles the window with the goal name and rebuilds both containers before rebinding. Every
 * bindable property reads _ladder, which Open sets first. Several properties index Rewards[0] to
 * Rewards[2] directly, so the layout expects at least three reward checkpoints. The participant
 * kind switches between alliance and personal texts and buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Events_TaskInfoTab : AnItemsTab {
    [SerializeField]
    private GenericBindableWidget _taskLine;
    [SerializeField]
    private GenericBindableWidget _rewardLine;
    [SerializeField]
    private GenericBindableWidget _rewardGroupLine;
    [SerializeField]
    private Transform _tasksContainer;
    [SerializeField]
    private Transform _rewardContainer;

    private LadderInfoCropped _ladderInfoCropped;
    private MyLadderLeagueInfo _ladder;

    [Binding.Bindable]
    private string TimerInfoText => ScriptLocalization.Get((LadderTimeKind) _ladder.LadderInfo.TimeKind + "_Timer");

    [Binding.Bindable]
    private bool ShowTimer => _ladder.LadderInfo.TimeKind != (int) LadderTimeKind.Forever;

    [Binding.Bindable]
    private string TimerText => GetTimerText();

    [Binding.Bindable]
    private AsyncSprite EventBigPreview => IconPreloader.LoadEventBigPreview(_ladder.LadderInfo.ParentLadderId.DescriptorId.GoalKind);

    /// <summary>
    /// The three checkpoint labels read fixed reward indices, so Rewards needs at least three
    /// entries.
    /// </summary>
    [Binding.Bindable]
    private string CheckPointValue1 => _ladder.LadderInfo.Rewards[0].ReachPoints.ToCommaString();

    [Binding.Bindable]
    private string CheckPointValue2 => _ladder.LadderInfo.Rewards[1].ReachPoints.ToCommaString();
    
    [Binding.Bindable]
    private string CheckPointValue3 => _ladder.LadderInfo.Rewards[2].ReachPoints.ToCommaString();

    /// <summary>
    /// A checkpoint counts as reached once MyPoints is at least its ReachPoints. FillRewardGroup
    /// uses the same rule for its Complete flag.
    /// </summary>
    [Binding.Bindable]
    private bool CheckPointFinished1 => _ladder.LadderInfo.Rewards[0].ReachPoints <= _ladder.MyPoints;

    [Binding.Bindable]
    private bool CheckPointFinished2 => _ladder.LadderInfo.Rewards[1].ReachPoints <= _ladder.MyPoints;

    [Binding.Bindable]
    private bool CheckPointFinished3 => _ladder.LadderInfo.Rewards[2].ReachPoints <= _ladder.MyPoints;

    [Binding.Bindable]
    private bool ShowShortDescription => _ladder.LadderInfo.ParentLadderId.DescriptorId.ParticipantKind != LadderParticipantKind.Individual;

    [Binding.Bindable]
    private float TaskProgress => CalculateEventPrigress();

    [Binding.Bindable]
    private bool ShowInfoButton => _ladder.LadderInfo.ParentLadderId.DescriptorId.ParticipantKind != LadderParticipantKind.Individual;

    /// <summary>
    /// ShowInfoButton is true for every participant kind except Individual, so all such ladders use
    /// the alliance wording.
    /// </summary>
    [Binding.Bindable]
    private string AchievementsText => ShowInfoButton ? ScriptLocalization.AllianceAchievements : ScriptLocalization.Achievements;

    [Binding.Bindable]
    private string PointsDescription => ShowInfoButton ? ScriptLocalization.PointsDescriptionAlliance : ScriptLocalization.PointsDescriptionPersonal;

    [Binding.Bindable]
    private AsyncSprite LeagueIcon => IconPreloader.LoadIcon((LeagueType) _ladder.LadderInfo.TypeOfTheLeague);

    [Binding.Bindable]
    private string YouLeagueText => ((LeagueType) _ladder.LadderInfo.TypeOfTheLeague).GetLocalizedName();

    [Binding.Bindable]
    private bool LadderIsLocked => !_ladder.IsParticipating;

    [Binding.Bindable]
    private bool IsAllianceLadder => _ladder.LadderInfo.ParentLadderId.DescriptorId.ParticipantKind == LadderParticipantKind.Alliance;

    /// <summary>
    /// Keyed on the NoAlliance league type. OpenAlliances is the action offered in that case.
    /// </summary>
    [Binding.Bindable]
    private bool HideProgressAndShowAllianceButton => _ladder.LadderInfo.TypeOfTheLeague == (int) LeagueType.NoAlliance;
    
    [Binding.Bindable]
    private string YouPointsText => _ladder.MyPoints.ToCommaString();

    [Binding.Bindable]
    private AsyncSprite TaskIcon { get; set; }

    [Binding.Bindable]
    private string FullDescription {
        get {
            // The key is the GoalKind name plus "Personal" or "Alliance". For a goal named G on a
            // personal ladder, the text joins "GPersonal1_Desc", "GPersonal2_Desc" and
            // "GPersonal3_Desc", separated by blank lines.
            var participantKind = _ladder.LadderInfo.ParentLadderId.DescriptorId.ParticipantKind == LadderParticipantKind.Individual ? "Personal" : "Alliance";
            var key = _ladder.LadderInfo.ParentLadderId.DescriptorId.GoalKind + participantKind;
            var eventDesc = string.Empty;
            eventDesc += ScriptLocalization.Get(key + "1_Desc") + "\n\n";
            eventDesc += ScriptLocalization.Get(key + "2_Desc") + "\n\n";
            eventDesc += ScriptLocalization.Get(key + "3_Desc");
            return eventDesc;
        }
    }

    [Binding.Bindable]
    private string ShortDescription => ScriptLocalization.Get("LadderAllianceShortDescription");

    public void Open(MyLadderLeagueInfo ladder) {
        _ladder = ladder;
        // The scroll is reset before opening so a newly shown ladder starts at the top.
        ResetScrollPosition();
        OpenWindow(_ladder);
    }

    protected override void ActivateCore(object data) {
        ParentWindow.SetLocalizedTitle(_ladder.LadderInfo.ParentLadderId.DescriptorId.GoalKind.GetLocalizedName());
        FillEventDetail();
    }

    /// <summary>
    /// The bar is split into three equal thirds, one per checkpoint, and interpolates linearly
    /// inside each third. With checkpoints 100, 300 and 600 and 200 points, the first test fails
    /// and the second passes. The percent is (200-100)/(300-100)=0.5, giving 1/3+0.5/3=0.5. Points
    /// beyond the last checkpoint return 1. Each unsigned subtraction runs only after my has
    /// exceeded the checkpoint it subtracts, and the denominators assume ascending ReachPoints.
    /// </summary>
    private float CalculateEventPrigress() {
        ulong my = _ladder.MyPoints;
        List<LadderRewardInfo> ladderRewardGoals = _ladder.LadderInfo.Rewards;
        float sectiorLength = 1f / 3f;
        if (my <= ladderRewardGoals[0].ReachPoints) {
            float percent = my / (float) ladderRewardGoals[0].ReachPoints;
            return percent * sectiorLength;
        }
        else if (my <= ladderRewardGoals[1].ReachPoints) {
            float percent = (my - ladderRewardGoals[0].ReachPoints) / (float) (ladderRewardGoals[1].ReachPoints - ladderRewardGoals[0].ReachPoints);
            return sectiorLength + percent * sectiorLength;
        }
        else if (my <= ladderRewardGoals[2].ReachPoints) {
            float percent = (my - ladderRewardGoals[1].ReachPoints) / (float) (ladderRewardGoals[2].ReachPoints - ladderRewardGoals[1].ReachPoints);
            return sectiorLength * 2 + percent * sectiorLength;
        }

        return 1f;
    }

    private void FillEventDetail() {
        // Both containers are cleared first, so reopening the tab does not append a second copy of
        // the lines.
        ClearContainer(_tasksContainer);
        ClearContainer(_rewardContainer);
        FillTaskPoinsDetail();
        FillReward();
        MakeBindReadyAndRebindAll();
    }

    private void FillTaskPoinsDetail() {
        // MoveStage and MoveUnits tasks are left out of the points table.
        var tasksList = _ladder.LadderInfo.Tasks.Where(i => i.TaskType != (int) TaskType.MoveStage && i.TaskType != (int)TaskType.MoveUnits).ToList();
        tasksList.ForEach(task => {
            var taskItem = SpawnWidget(_tasksContainer, _taskLine);
            FillTaskPointsLine(taskItem, (TaskType) task.TaskType, task.AwardedPoints);
        });
    }

    private void FillTaskPointsLine(GenericBindableWidget item, TaskType name, ulong points) {
        // The task name key is the TaskType enum name followed by "_Name".
        item.SetValue("TaskName", ScriptLocalization.Get(name + "_Name"));
        item.SetValue("Points", points.ToCommaString());
        item.MakeBindReadyAndRebindAll();
    }

    private void FillReward() {
        _ladder.LadderInfo.Rewards.ForEach(item => {
            FillRewardGroup(item);
        });
    }

    /// <summary>
    /// Each reward spawns one checkpoint header followed by one line per item, all in the same
    /// container. The container therefore lists each header directly above its items, in Rewards
    /// order.
    /// </summary>
    private void FillRewardGroup(LadderRewardInfo rewardInfo) {
        var points = rewardInfo.ReachPoints;
        var isFinished = _ladder.MyPoints >= rewardInfo.ReachPoints;
        var rewardGroupItem = SpawnWidget(_rewardContainer, _rewardGroupLine);
        FillRewardCheckpointLine(rewardGroupItem, points, isFinished);
        rewardInfo.Reward.Items.ForEach(item => {
            var rewardItem = SpawnWidget(_rewardContainer, _rewardLine);
            FillRewardLine(rewardItem, item);
        });
    }

    private void FillRewardCheckpointLine(GenericBindableWidget item, ulong points, bool isFinished) {
        item.SetValue("Points", points.ToCommaString());
        item.SetValue("Complete", isFinished);
        item.MakeBindReadyAndRebindAll();
    }

    private void FillRewardLine(GenericBindableWidget widget, InventoryItem item) {
        var iventoryItem = new ItemId(item.Itemid);
        widget.SetValue("Name", iventoryItem.GetLocalizedName());
        widget.SetValue("Icon", IconPreloader.LoadIcon(iventoryItem));
        // The count shows as "x" followed by the count's comma-formatted text.
        widget.SetValue("Count", "x" + item.Count.ToCommaString());
        widget.MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// Only EventStart and EventEnd produce a countdown. Other kinds give empty text, and ShowTimer
    /// separately hides the timer for Forever ladders.
    /// </summary>
    private string GetTimerText() {
        if (_ladder.LadderInfo.TimeKind == (int) LadderTimeKind.EventStart) {
            var timeStart = new System.TimeSpan(_ladder.LadderInfo.UTCStartTicks);
            return timeStart.Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks)).ToTimerStr();
        }
        if (_ladder.LadderInfo.TimeKind == (int) LadderTimeKind.EventEnd) {
            var timeEnd = new System.TimeSpan(_ladder.LadderInfo.UTCEndTicks);
            return timeEnd.Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks)).ToTimerStr();
        }

        return string.Empty;
    }

    public void ShowAllianceRanking() {
        // Contributors are requested for the parent ladder id, and the ranking tab opens with the
        // returned list once the request completes.
        Game.Rpc.GetAllianceLadderContributors(_ladder.LadderInfo.ParentLadderId).Then(list => {
            Game.UI.GetTab<AllianceMembersRanking_Tab>(WindowId.AllianceMembersRanking, 0).Open(list);
        });
    }

    public void OpenAlliances() {
        Game.UI.GetTab<Alliance_CreateTab>(WindowId.AllianceCreate, 0).Open();
    }
}
