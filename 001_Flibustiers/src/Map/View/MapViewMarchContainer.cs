/*
 * Groups the three views of one march: the unit, its line and its start marker. SetContent updates
 * the single progress provider from the march and the time source, then passes it to all three so
 * each reads current progress. The same instances are reused across calls. Dispose disposes all
 * three, and fights go only to the unit view.
 */
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Map.Providers;
using Map.View.Cells;

namespace Map.View
{
    public class MapViewMarchContainer
    {
        private readonly MarchProgressProvider _progressProvider = new MarchProgressProvider();
        private readonly MapViewMarch _march = new MapViewMarch();
        private readonly MapViewMarchLine _marchLine = new MapViewMarchLine();
        private readonly MapViewMarchCenter _marchCenter = new MapViewMarchCenter();

        public MapViewMarchContainer SetContent(MapViewContext viewContext, MarchVisualData march)
        {
            MarchKind = (MarchKind) march.MarchKind;
            March = march;
            // Must run before the views load, because a ready prefab is placed inside SetContent
            // and reads this provider.
            _progressProvider.Set(march, viewContext.Context.GameProvider.TimeSource);
            _march.SetContent(viewContext, march, _progressProvider);
            _marchLine.SetContent(viewContext, march, _progressProvider);
            _marchCenter.SetContent(viewContext, march, _progressProvider);

            return this;
        }

        public MapViewMarch View => _march;
        public IMarchProgressProvider ProgressProvider => _progressProvider;
        public MarchVisualData March { get; private set; }
        public MarchKind MarchKind { get; private set; }

        public void Dispose()
        {
            _march.Dispose();
            _marchLine.Dispose();
            _marchCenter.Dispose();
        }

        public void StartFight(KingdomLocation marchFrom, KingdomLocation marchTo)
        {
            _march.StartFight(marchFrom, marchTo);
        }
    }
}
