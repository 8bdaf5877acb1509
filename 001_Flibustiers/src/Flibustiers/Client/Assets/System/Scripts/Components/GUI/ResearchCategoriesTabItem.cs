/*
 * Shows one research category: its icon, name and description are computed from the group, plus a
 * "completed/total" level count and one timer widget per active research in this group. Init must
 * run before binding, because the bindable getters read the group it stores. Init builds the
 * timers from the lab's active researches, computes the count, and only then makes the item ready
 * to bind. OpenResearchGroup runs the supplied callback, or opens the research tree tab on this
 * group if there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ResearchCategoriesTabItem : APropertyBindableBehaviour
    {
        [SerializeField] private Transform _progressContainer;
        [SerializeField] private ResearchCategoryTimeWidget _timerWidgetPrefab;

        [Bindable]
        private AsyncSprite _categoryIcon => IconPreloader.LoadIcon(_researchGroup);

        [Bindable]
        private string _categoryName => _researchGroup.GetLocalizedName();

        [Bindable]
        private string _categoryDesc => _researchGroup.GetLocalizedDescription();

        /// <summary>
        /// Set only by InitTotalProgress, with text such as "2/10".
        /// </summary>
        [Bindable] private string _reserachesCount { get; set; }
        /// <summary>
        /// True while OnResearchChanged has stored an active research for this group.
        /// </summary>
        [Bindable] private bool _reseachInProgress => _activeResearch != null;
        [Bindable] public bool IsActive { get; set; }
        private ResearchVisualGroup _researchGroup;
        private ResearchInfo _activeResearch;
        private Action _onClick;
        /// <summary>
        /// Timer widgets are kept between calls; the first n entries serve the n matching active
        /// researches, in list order.
        /// </summary>
        private List<ResearchCategoryTimeWidget> _timerInstances = new List<ResearchCategoryTimeWidget>();

        public ResearchVisualGroup ResearchGroup { get { return _researchGroup; } }

        public void Init(ResearchVisualGroup researchGroup, Action onClick = null)
        {
            _onClick = onClick;
            _researchGroup = researchGroup;

            OnResearchChanged(Flibustiers.Client.Assets.System.Core.Game.State.ResearchLab.ActiveResearches);
            
            InitTotalProgress();
              

            MakeBindReadyAndRebindAll();
        }

        /// <summary>
        /// Matches active researches to this group through their descriptors, then reuses or
        /// creates one widget per match and destroys the surplus. Example: with 3 widgets and 1
        /// match, widget 0 is reused and the last two are removed from the end.
        /// </summary>
        void OnResearchChanged(List<ResearchInfo> researchInfo)
        {

            // With no active researches at all, every widget is torn down and the active research
            // is cleared.
            if (researchInfo.Count == 0)
            {
                while (_timerInstances.Count != 0)
                {
                    var widget = _timerInstances[_timerInstances.Count-1];
                    _timerInstances.RemoveAt(_timerInstances.Count-1);
                    Object.Destroy(widget);
                }
                _activeResearch = null;
                return;
            }

            int timerInstancesUsed = 0;

            foreach (var research in researchInfo)
            {
                var researchDe = Game.Data.GetDescriptorForResearch(research.Research.ResearchId);

                var visualGroup = researchDe.VisualGroup;

                if (visualGroup == _researchGroup)
                {
                    _activeResearch = research;

                    ResearchCategoryTimeWidget widget;

                    // Once every existing widget is in use, a new one is instantiated under the
                    // progress container with its local layout kept.
                    if(_timerInstances.Count <= timerInstancesUsed)
                    {
                        widget = Object.Instantiate(_timerWidgetPrefab, _progressContainer, false);
                        widget.gameObject.SetActive(true);
                        _timerInstances.Add(widget);
                    }
                    else
                    {
                        widget = _timerInstances[timerInstancesUsed];
                    }

                    widget.ActiveResearchName = researchDe.GetLocalizedName();
                    widget.ActiveResearchIcon = IconPreloader.LoadIcon(researchDe);

                    // Each widget is bound to the timer of the research that was just matched.
                    widget.Initialize(_activeResearch.TimerId);

                    ++timerInstancesUsed;

                }
            }

            // Trims from the end, so the widgets reused above stay in place.
            while (timerInstancesUsed < _timerInstances.Count)
            {
                var widget = _timerInstances[_timerInstances.Count - 1];
                _timerInstances.RemoveAt(_timerInstances.Count - 1);
                Object.Destroy(widget);
            }
        }

        /// <summary>
        /// total adds up MaxLevel over every research in this group. completed adds up the current
        /// level of those the lab knows. Example: two researches with max 5, at levels 2 and 0,
        /// give "2/10". The counter is updated inside the Where lambda, and Sum walks the query
        /// once, so each research is counted once.
        /// </summary>
        private void InitTotalProgress()
        {
            int completed = 0;

            int total =
                    Game.Data.GetAllResearches().Where(r =>
                    {
                        if (r.VisualGroup == _researchGroup)
                        {
                            var researchInfo = Flibustiers.Client.Assets.System.Core.Game.State.ResearchLab.GetResearch(r.ResearchId);
                            if (researchInfo != null) completed += researchInfo.Research.Level;
                            return true;
                        }

                        return false;
                    }).Sum(i => i.MaxLevel);

            // Computed only from Init; this item does not listen for research changes, so the
            // count reflects the time of Init.
            _reserachesCount = String.Format("{0}/{1}", completed, total);
        }

        public void OpenResearchGroup()
        {
            // A callback supplied to Init takes precedence over opening the tree tab.
            if (_onClick != null)
            {
                _onClick();
            }
            else
            {
                Game.UI.GetTab<ResearchTreeTab>(WindowId.ResearchCards).Open(_researchGroup);
            }
        }
    }
}
