/*
 * Tournament tab for clan-vs-clan wars. On activation it requests the tournament grid
 * asynchronously. When the grid arrives, it rebuilds the matchup list and the reward list and then
 * rebinds. For the tab's lifetime it also watches the user's CvC info and closes all UI once the
 * user is no longer a participant.
 */
using System.Linq;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using I2.Loc;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ClanWars_TournamentTab : ATab
    {
        [SerializeField]
        private Transform _cvcItemsContent;
        [SerializeField]
        private ClanWars_TournamentCVC_ClansItem _cvcItemPrefab;
        [SerializeField]
        private Transform _cvcRewardContent;
        [SerializeField]
        private ClanWars_TournamentCVC_RewardItem _cvcRewardPrefab;

        private BelneVo.Flibustiers.Common.Api.CvCTournamentGrid _tournamentGrid;

        [Bindable]
        string DayInfoText
        {
            get
            {
                int day = ClanWarsManager.CurrentCompetitionDay;
                // The localization key comes from the current competition day, so day 2 reads
                // "CvCEventStep2".
                return ScriptLocalization.Get($"CvCEventStep{day}");
            }
        }
        
        protected override void ActivateCore(object data)
        {
            // The lists are filled only in the Then callback, so until the grid arrives the
            // containers keep whatever they held before.
            ClanWarsManager.GetTournamentGrid().Then(FillTournamentInfo);

            // The subscription is tied to Lifetime, so it ends together with the tab.
            ClanWarsManager.SubscribeOnUserInfoCvCChanged(Lifetime, () =>
            {
                if (!ClanWarsManager.UserIsParticipantClanWars)
                {
                    UI.Manager.CloseAll();
                }
            });
        }

        private void FillTournamentInfo(BelneVo.Flibustiers.Common.Api.CvCTournamentGrid tournamentGrid)
        {
            _tournamentGrid = tournamentGrid;

            FillItems();
            FillRewardsLoot();
            
            // Rebinding after both containers are filled also refreshes DayInfoText for the
            // current day.
            MakeBindReadyAndRebindAll();
        }

        private void FillItems()
        {
            // Clearing first means that reactivating the tab replaces the matchup entries instead
            // of appending to them.
            AnItemsPanel.ClearContainer(_cvcItemsContent);
            foreach (var cvcOpponentsPair in _tournamentGrid.Pairs)
            {
                InitCVCItem(cvcOpponentsPair.Pair);
            }
        }

        private void InitCVCItem(global::System.Collections.Generic.List<BelneVo.Flibustiers.Common.Api.CvCParticipantInfo> pair)
        {
            var instance = Instantiate(_cvcItemPrefab, _cvcItemsContent);
            instance.gameObject.SetActive(true);
            instance.Init(pair);
        }

        private void FillRewardsLoot()
        {
            AnItemsPanel.ClearContainer(_cvcRewardContent);
            // Prizes are sorted by ReachPoints from highest to lowest, so thresholds of 100, 300
            // and 200 are shown as 300, 200, 100.
            foreach (var reward in _tournamentGrid.Prizes.WeightedPrizes.OrderByDescending(i=>i.ReachPoints))
            {
                var instance = Instantiate(_cvcRewardPrefab, _cvcRewardContent);
                instance.gameObject.SetActive(true);
                // ReachPoints is cast to int here because the reward item takes an integer points
                // count for its title and icon key.
                instance.Init((int)reward.ReachPoints, reward.Prize);
            }
        }
    }
}
