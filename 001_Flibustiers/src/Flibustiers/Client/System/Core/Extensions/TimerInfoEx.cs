/*
 * Adds timer queries that depend on game state. Remaining time and progress are measured against
 * Game.TimeSource. Other helpers give localized names and boost text, a kind-to-icon map,
 * free-finish eligibility from the FreeTimerValue boost, and whether a timer runs in reverse. The
 * time helpers that take no time argument forward to overloads that take the current time source,
 * so each call reads the clock again.
 */
using System;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class TimerInfoEx
    {
        public static ulong SecondsToFinish(this TimerInfo timerInfo)
        {
            return timerInfo.SecondsToFinish(Game.TimeSource.Now);
        }

        public static long PercentsCompleted(this TimerInfo timerInfo)
        {
            return timerInfo.PercentsCompleted(Game.TimeSource);
        }

        public static double Progress(this TimerInfo timerInfo)
        {
            return timerInfo.Progress(Game.TimeSource);
        }

        public static string GetLocalizedName(this TimerKind timerKind)
        {
            // Keys are built from the enum name, so BuildTimer looks up
            // "TimerKind_BuildTimer_Name"; the boost text below uses the "_Boost" suffix instead.
            return I2.Loc.ScriptLocalization.Get("TimerKind_" + timerKind + "_Name");
        }

        public static string GetLocalizedBoostDesc(this TimerKind timerKind)
        {
            return I2.Loc.ScriptLocalization.Get("TimerKind_" + timerKind + "_Boost");
        }

        public static AsyncSprite GetIcon(this TimerKind timerKind)
        {
            // Each listed kind maps to a fixed sprite name, and craft and fuse timers share one
            // icon. Any kind not listed falls through to the info icon after the switch.
            switch (timerKind)
            {
                case TimerKind.BuildTimer:
                    {
                        return IconPreloader.LoadExternalSprite("04_build");
                    }
                case TimerKind.TrainTimer:
                    {
                        return IconPreloader.LoadExternalSprite("06_troops_training");
                    }
                case TimerKind.ResearchTimer:
                    {
                        return IconPreloader.LoadExternalSprite("05_knowledge");
                    }
                case TimerKind.MarchTimer:
                    {
                        return IconPreloader.LoadExternalSprite("marches_number");
                    }
                case TimerKind.HealTimer:
                    {
                        return IconPreloader.LoadExternalSprite("22_lives");
                    }
                case TimerKind.CraftTimer:
                case TimerKind.FuseTimer:
                    {
                        return IconPreloader.LoadExternalSprite("12_poduction");
                    }
                case TimerKind.BeastsTrainTimer:
                    {
                        return IconPreloader.LoadExternalSprite("beasts");
                    }
            }

            return IconPreloader.LoadExternalSprite("02_info");
        }

        public static bool CanBoostFree(this TimerInfo timerInfo)
        {
            // Only build, research, craft and fuse timers qualify, so other kinds are never free
            // no matter how little time is left.
            if (!CanFinishTimerForFree(timerInfo))
            {
                return false;
            }

            // A timer is free only when its time left is nonzero and strictly below the
            // FreeTimerValue boost. With a boost of 300, 299 seconds qualifies, but 300 and 0 do
            // not. SecondsToFinish reads the clock on each of its two calls.
            return (timerInfo.SecondsToFinish() <
                Game.State.BoostsBag.GetCurrentValue(BoostKind.FreeTimerValue) &&
                    timerInfo.SecondsToFinish() != 0L);
        }

        public static bool CanFinishTimerForFree(this TimerInfo timerInfo)
        {
            switch (timerInfo.TimerKind)
            {
                case TimerKind.BuildTimer:
                case TimerKind.ResearchTimer:
                case TimerKind.CraftTimer:
                case TimerKind.FuseTimer:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsInverse(this TimerInfo timerInfo)
        {
            // Marches count as inverse while returning, and buildings while being torn down. The
            // result is false when no march or cell owns the timer id, or when the timer is of any
            // other kind.
            if (timerInfo.TimerKind == TimerKind.MarchTimer)
            {
                MarchInfo march = Game.State.MapManager.Context.UserMarches.GetMarchWithTimer(timerInfo.Id);

                if (march == null)
                {
                    return false;
                }

                return (MarchState)march.MarchState == MarchState.Backing;
            }

            if (timerInfo.TimerKind == TimerKind.BuildTimer)
            {
                CityCell city = Game.State.City.GetCellWithTimer(timerInfo.Id);

                if (city == null)
                {
                    return false;
                }

                return city.State == BuildingCellState.TearingDown;
            }

            return false;
        }

    }
}
