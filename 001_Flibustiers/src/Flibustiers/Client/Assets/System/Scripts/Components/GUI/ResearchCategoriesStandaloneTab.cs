/*
 * Research category tabs in the standalone layout. Clicking a category records it as the current
 * group, shows that group in a companion research tree tab and updates every category item's
 * active flag. ActivateCore first activates the tree tab with the parent window and the current
 * group, then runs the base activation that builds the category items.
 */
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using UnityEngine;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ResearchCategoriesStandaloneTab : ResearchCategoriesTab
    {
        [SerializeField]
        private ResearchTreeTab _researchTreeTab;

        private ResearchVisualGroup _researchKind;

        /// <summary>
        /// The int index is compared with the underlying value of the current ResearchVisualGroup.
        /// </summary>
        [Bindable]
        public bool ActiveResearch(int index)
        {
            return (int)_researchKind == index;
        }

        protected override void ActivateCore(object data)
        {
            _researchTreeTab.Activate(ParentWindow, _researchTreeTab.transform);
            _researchTreeTab.Show(_researchKind);
            base.ActivateCore(data);
        }

        /// <summary>
        /// Each item's click callback captures its own category, and the item is marked active when
        /// it matches the current group.
        /// </summary>
        protected override void InitCategorieItem(ResearchCategoriesTabItem item, ResearchVisualGroup categorie)
        {
            item.Init(categorie, delegate()
            {
                OpenResearch(categorie);
            });
            item.IsActive = (categorie == _researchKind);
            item.MakeBindReadyAndRebindAll();
        }

        private void OpenResearch(ResearchVisualGroup id)
        {
            _researchKind = id;
            _researchTreeTab.Show(_researchKind);
            // Tells bindings that depend on ActiveResearch to re-evaluate, since that is a method
            // and not a stored value.
            RaisePropertyChanged("ActiveResearch");

            // Every existing item under the container is re-flagged, so exactly the items whose
            // group equals id end up active.
            var items = ItemsContainer.GetComponentsInChildren<ResearchCategoriesTabItem>().ToList();
        
            foreach(var res in items)
            {
         
                res.IsActive = res.ResearchGroup == id;
                res.MakeBindReadyAndRebindAll();
            }
        }
    }
}
