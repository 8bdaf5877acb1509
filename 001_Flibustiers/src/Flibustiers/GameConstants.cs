/*
 * Holds compile-time tuning values: building upgrade and daily bonus wheel timings, the builder
 * cap, player name length bounds of 4 to 15, asset bundle CDN roots for release, test and
 * manifest, and a target screen width of 1080.
 */
using System;
using UnityEngine;

namespace Flibustiers
{
    public class GameConstants
    {
        public const float BuildingUpgradeAnimationTime = 5;
        public const float DailyBonusOpenChestTime = 1;
        public const float DailyBonusDeleyTime = 1; //задержка перед откручиванием
        public const float DailyBonusRotationTime = 6; //время колеса
        public const float DailyBonusClaimButtonDelay = 7f;
        public const Int32 DailyBonusRotationCount = 6;
        public const Int32 MaxActiveBuilders = 2;
        public const Int32 MinNameLength = 4;
        public const Int32 MaxNameLength = 15;
        public const String CloudUrlRoot = "https://cdn.example/so_bundles/Bundles/";
        public const String CloudUrlDev = "https://cdn-test.example/so_bundles/Bundles/";
        public const String CloudUrlManifest = "https://cdn-test.example/so_bundles/";
        public const int TargetScreenWidth = 1080;
    } 
}
