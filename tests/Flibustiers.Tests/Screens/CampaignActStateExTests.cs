/*
 * Checks the CampaignActState extension methods on two acts: one with a numeric chapter id and a
 * goal, and one with neither that must fall back to default values.
 */
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Core.Extensions;
using Xunit;

namespace Flibustiers.Tests
{
    public class CampaignActStateExTests
    {
        [Fact]
        public void ActCardReadsIdsAndProgressFromTheState()
        {
            var act = new CampaignActState
            {
                ChapterId = "3",
                ActId = new CampaignActId("12"),
                CurrentPoints = 30,
                Goal = 120
            };

            Assert.Equal(12, act.GetId());
            // Chapter id "3" reads as index 2, and 30 of 120 points give a progress of 30 / 120 =
            // 0.25.
            Assert.Equal(2, act.GetChapterIndex());
            Assert.Equal(0.25f, act.GetProgress());
        }

        [Fact]
        public void ActWithoutGoalOrQuestsShowsNoProgressAndNoAction()
        {
            // A chapter id that is not a number gives -1, and a goal of 0 gives progress 0 rather
            // than a division by zero.
            var act = new CampaignActState { ChapterId = "x", CurrentPoints = 30, Goal = 0 };

            Assert.Equal(-1, act.GetChapterIndex());
            Assert.Equal(0f, act.GetProgress());
            Assert.Null(act.InternalAction());
            Assert.False(act.NeedInternalAction());
        }
    }
}
