/*
 * Feeds the hero HUD panel with the avatar, level, XP and energy progress, energy recovery timer
 * and influence, all as bound properties read from game state on each rebind. Hero changes and
 * level changes always rebind, while inventory changes rebind only when they involve energy items.
 * The two public methods open the hero info tab and the kingdom ranking tab.
 */
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    public class HudHeroControl : AHudControl
    {
        [Bindable]
        private AsyncSprite HeroAvatar => IconPreloader.LoadHeroAvatar(State.Hero.HeroInfo);
        
        [Bindable]
        private bool IsHeroInMarch => State.Hero.InMarch;

        [Bindable]
        private string HeroLevel => State.Hero.HeroInfo.Level.ToString();
        
        [Bindable]
        private bool IsMaxHeroLevel => State.Hero.HeroInfo.Level == Data.GetHeroMaxLevel();

        /// <summary>
        /// At max level the bar is held full instead of using the inventory XP progress.
        /// </summary>
        [Bindable]
        private float XpProgress => IsMaxHeroLevel ? 1f : State.Inventory.XpProgress;

        [Bindable]
        private float EnergyProgress => State.Inventory.EnergyFillProgress; 
        
        [Bindable]
        private string EnergyRemainTimeText => State.Hero.EnergyRecoveryTime(State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue)).ToTimerStr();

        /// <summary>
        /// Recovery time is computed against the boosted max energy; TotalMinutes is fractional, so
        /// even a few seconds remaining shows the timer.
        /// </summary>
        [Bindable]
        private bool ShowEnergyRemainTimer => State.Hero.EnergyRecoveryTime(State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue)).TotalMinutes > 0;
        
        [Bindable]
        private string Influence => State.Inventory.Influence.Count.ToCommaString();

        protected override void OnInitialize()
        {
            State.Hero.ListenHeroChange(_lifetime, data => RebindAll());
            State.Hero.ListenHeroLevelChange(_lifetime, RebindAll);
            State.Inventory.OnListenInventoryChanged(_lifetime, items =>
            {
                // Only Energy and ExtraEnergy items matter here, and other inventory changes leave
                // the panel as it is.
                if (items.Items.Any(item => item.Kind == ItemKind.Energy || item.Kind == ItemKind.ExtraEnergy))
                {
                    RebindAll();
                }
            });

            MakeBindReadyAndRebindAll();
        }

        public void OnpenHeroInfo()
        {
            UI.GetTab(WindowId.HeroHouseWide, 1).Open();
        }

        public void OpenRanking()
        {
            UI.GetTab<RankingKingdomUsersTab>(WindowId.Ranking, 0).Open();
        }
    }
}
