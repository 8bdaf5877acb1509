/*
 * One row in the list of resources stored on a kingdom cell. Init stores the resource and the cell
 * info, then looks up an alliance hall for the location to decide whether a tax applies. The bound
 * properties derive the localized name, the icon, a current amount projected from the last server
 * update, and the tax text with its visibility.
 */
using Binding;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Shared;
using System;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class ResourceInfoItem : APropertyBindableBehaviour
    {
        ResourceInfo _resourceInfo;
		KingdomCellInfo _info;
        int _tax;
        bool hasTax;
        AllianceHallEssentialInfo _ahInfo;

        /// <summary>
        /// The localization key is the resource type name followed by "_amount".
        /// </summary>
        [Bindable]
        public string Name { get { return ScriptLocalization.Get(_resourceInfo.ResourceType + "_amount"); } }
        [Bindable]
        public string CountText
        {
            get
            {
                // Projects forward from the amount stored at the last update, at Delta per second,
                // and clamps at zero. Amount 1000 with Delta 0.5 after 75 seconds gives 1000 + 37
                // = 1037; with Delta -2 after 600 seconds it gives 0 instead of -200.
                var lastUpdateTime = new LocalTicks(_info.ResourceStorage.LastUpdateState);
                var timeDelta = Game.TimeSource.Now.Subtract(lastUpdateTime);
                var currentResourceAmount = (long)_resourceInfo.Amount + (long)(_resourceInfo.Delta * timeDelta.TotalSeconds);
                currentResourceAmount = Math.Max(0L, currentResourceAmount);
                return currentResourceAmount.ToResourceString();
            }
        }
        [Bindable]
        public AsyncSprite Icon { get { return IconPreloader.LoadIcon(new ItemId(_resourceInfo.ResourceType.ToItemId()), true); } }

        [Bindable]
        public string ResourceTax { get {
                // The tax percent is wrapped in a color tag before it goes into the localized
                // text; for example, 15 becomes "<color=#F1E2B4>15%</color>".
                var taxColored = string.Format("<color=#F1E2B4>{0}%</color>", _tax);
                return string.Format(ScriptLocalization.MineResourcesTax, taxColored); } }

        [Bindable]
        public bool ShowTax
        {
            get
            {
                // Hidden when no alliance hall info is held. Otherwise shown only when a tax
                // applies and the ruling alliance is not the player's own.
                if (_ahInfo == null)
                    return false;
                return !Game.State.AlliancesManager.IsMyAlliance(_ahInfo.RullingAlliance) && hasTax;
            }
        }
        public void Init(ResourceInfo resourceInfo, KingdomCellInfo info, KingdomLocation location)
        {
            gameObject.SetActive(true);
            _resourceInfo = resourceInfo;
			_info = info;
            // hasTax is cleared on each Init and set only when a hall is found for the location
            // and the resource is not Deuteronium.
            hasTax = false;
            AllianceHallEssentialInfo ahInfo;
            if (Game.State.AllianceHallManager.GetAllianceHallForDeposite(location, out ahInfo) && resourceInfo.ResourceType != ResourceType.Deuteronium)
            {
                _ahInfo = ahInfo;
                _tax = ahInfo.CurrentTax;
                hasTax = true;
            }
            MakeBindReadyAndRebindAll();
        }
    }
}
