/*
 * Shows one clan-war stage prize: its items, a title with the points it needs, and whether the
 * total has reached it. Init stores the prize and total and rebinds. SetupRewards fills each item
 * widget, and after the last item it schedules a layout rebuild.
 */
using System.Linq;
using Binding;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Core
{
    public class CvCStageRewardWidget : APropertyBindableBehaviour
    {
        CvCWeightedPrize _prize;
        ulong _totalPoints;


        [Bindable]
        Collection RewardCollection => new Collection(_prize.Prize.Items);

        [Bindable]
        string RewardTitle => string.Format(I2.Loc.ScriptLocalization.CvCEventReward_Text, _prize.ReachPoints);

        /// <summary>
        /// It counts as reached at equality, so 500 points against ReachPoints 500 is complete.
        /// </summary>
        [Bindable]
        bool IsCompleted => _totalPoints >= _prize.ReachPoints;

        public void Init(CvCWeightedPrize prize, ulong totalPoints)
        {
            _prize = prize;
            _totalPoints = totalPoints;
            MakeBindReadyAndRebindAll();
        }

        /// <summary>
        /// This runs for each item in the collection; any item without a GenericItemWidget is left
        /// untouched.
        /// </summary>
        public void SetupRewards(GameObject item, object data, bool isNew)
        {
            var lit = item.GetComponent<GenericItemWidget>();
            if (lit != null)
            {
                var inv = data as InventoryItem;
                lit.Init(inv, false, false);
                // This compares by reference to the last prize item. The rebuild is dispatched for
                // later rather than run now.
                if (_prize.Prize.Items.LastOrDefault() == inv)
                    UnityTools.Threading.UnityDispatcher.Instance.DispatchLater(() => LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform));
            }

        }
    }
}
