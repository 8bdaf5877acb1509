/*
 * Panel listing the resources on a kingdom cell. During the tutorial it binds fixed tutorial cell
 * info. Otherwise it requests the cell info for the location, rebinds when the info arrives, and
 * then follows change events for that cell. SetupResourceInfo is the per-row callback that hands
 * each resource and the current cell info to a ResourceInfoItem.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using System;
using System.Linq;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
    public class ResourcesInfo : APropertyBindableBehaviour, IMapObjectContent
    {
        KingdomLocation _location;
        KingdomCellInfo _cellInfo;
		TimerInfo _gatheringTimer;
		Lifetime _lifetime;

        /// <summary>
        /// Leaves out resources whose amount and delta are both zero. With no cell info or no
        /// storage, the default collection is bound.
        /// </summary>
        [Bindable]
        public Collection Resources { get { return _cellInfo == null || _cellInfo.ResourceStorage == null ? Collection.Default : new Collection(_cellInfo.ResourceStorage.Resources.Where(r => r.Amount != 0 || r.Delta != 0)); } }

        public void Init(KingdomLocation location, Lifetime lifetime)
        {
            _lifetime = lifetime;
            gameObject.SetActive(true);
            _location = location;
            _cellInfo = null;
            if (TutorialManager.TutorialInProgress)
            {
                _cellInfo = Game.State.MapManager.Tutorial.TutorialCellInfo;
                // The tutorial path neither requests nor subscribes, so the list stays as it was
                // given.
                MakeBindReadyAndRebindAll();
                return;
            }
            Game.State.MapManager.Context.CurrentKingdom.Info.Request(_lifetime, _location, info =>
            {
                _cellInfo = info;
                RebindAll();
                // The change subscription starts only after the first answer arrives, under the
                // lifetime passed to Init.
                Game.State.MapManager.Context.CurrentKingdom.Info.SubscribeCellInfoChanged(lifetime, OnCellinfoChanged);
            });
            // Binds at once with _cellInfo null, so the default collection shows until the request
            // returns.
            MakeBindReadyAndRebindAll();
        }

        void OnCellinfoChanged(Point location, KingdomCellInfo cellInfo)
        {
            // Events for other cells are ignored.
            if (location.Equals(_location))
            {
                _cellInfo = cellInfo;
                RebindAll();
            }
        }

        public void SetupResourceInfo(GameObject gObj, object data, bool isNew)
        {
            // data must be a ResourceInfo, because the cast throws for any other type.
            var res = (ResourceInfo)data;
            var resourceInfoItem = gObj.GetComponent<ResourceInfoItem>();
            resourceInfoItem.Init(res, _cellInfo, _location);
        }
	}
}
