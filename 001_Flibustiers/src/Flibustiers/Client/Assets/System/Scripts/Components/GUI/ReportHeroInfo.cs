/*
 * Shows one side of a report's hero: name, avatar, level and experience progress. Init fetches the
 * hero for the IsInitiator side. The level is not read from the report. It is found by stepping up
 * from the hero's start level until a level's TotalXP reaches the experience after the battle,
 * which is the total XP plus the delta. ExpProgress and the level labels are derived from that
 * level.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ReportHeroInfo : AReportSideContent
    {
        private HeroInfo _heroInfo;

        [Bindable]
        public bool HasHeroInfo
        {
            get { return _heroInfo != null; }
        }

        [Bindable]
        public string HeroName
        {
            get { return HasHeroInfo ? _heroInfo.NameInfo.Name : string.Empty; }
        }

        [Bindable]
        public AsyncSprite HeroIcon
        {
            get { return HasHeroInfo ? IconPreloader.LoadHeroAvatar(_heroInfo) : null; }
        }

        [Bindable]
        public string HeroLevel
        {
            get { return CurrentHeroLevel.ToString(); }
        }

        [Bindable]
        public string DeltaExp
        {
            get { return _report.GetHeroXpDelta(IsInitiator).ToResourceString(); }
        }

        [Bindable]
        public string Exp
        {
            // Post-battle experience: the stored total plus this battle's delta, cast to ulong
            // before adding.
            get { return (_report.GetTotalHeroXp(IsInitiator) + (ulong)_report.GetHeroXpDelta(IsInitiator)).ToResourceString(false); }
        }

        [Bindable]
        public string CurrentLevel
        {
            get { return string.Format(I2.Loc.ScriptLocalization.Lvl, CurrentHeroLevel); }
        }

        [Bindable]
        public string NextLevel
        {
            get { return string.Format(I2.Loc.ScriptLocalization.Lvl, CurrentHeroLevel + 1); }
        }

        [Bindable]
        public float ExpProgress
        {
            get
            {
                var descriptor = Game.Data.GetHeroDescriptorByLevel(CurrentHeroLevel);
                // Fraction of the current level already filled. With TotalXP 1000, XP 400 and
                // post-battle experience 800, it is 1 - (1000 - 800) / 400 = 0.5.
                return 1f - (float)(descriptor.TotalXP - (long)_report.GetTotalHeroXp(IsInitiator) - _report.GetHeroXpDelta(IsInitiator)) / descriptor.XP;
            }
        }

        protected virtual uint CurrentHeroLevel
        {
            get
            {
                if (!HasHeroInfo)
                {
                    // Without hero info the level falls back to 1, and HeroLevel shows "1".
                    return 1;
                }
                var currentLevel = _report.GetHeroStartLevel(IsInitiator);
                var heroXp = _report.GetTotalHeroXp(IsInitiator) + (ulong)_report.GetHeroXpDelta(IsInitiator);

                // Example: start level 3, TotalXP 500 for level 3 and 900 for level 4, experience
                // 700. Level 3 fails because 500 < 700, and it stops at 4 because 900 is not below
                // 700. Equal experience stays on that level.
                while ((ulong)Game.Data.GetHeroDescriptorByLevel(currentLevel).TotalXP < heroXp)
                {
                    currentLevel++;
                }

                return currentLevel;
            }
        }

        public override void Init(ReportWrapper report)
        {
            // Assigned before base.Init so the hero can be fetched from the report here.
            _report = report;
            if (_report != null)
            {
                _heroInfo = _report.GetHeroInfo(IsInitiator);
            }
            base.Init(report);
        }
    }
}
