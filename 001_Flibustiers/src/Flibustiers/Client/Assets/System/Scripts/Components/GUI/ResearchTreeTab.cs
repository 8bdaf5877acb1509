/*
 * Shows the research tree of one category as cards, placed by tier and by index within the tier,
 * with connection objects between them. An effect object marks each card whose research is in
 * progress. ActivateCore, reached through Open or Show, handles two cases. If the same category is
 * reopened, it refreshes the existing cards. Otherwise it tears down the connections and tree
 * children and fills new cards asynchronously from descriptors sorted by tier. Lab change
 * notifications update the matching card by index, which relies on Cards being in the same order
 * as _researchDescriptors. Effect objects are pooled: an inactive one is free for reuse.
 */
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using System;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ResearchTreeTab : TreeComponent<ResearchTreeCard>, ITutorialValueObject
    {
        [SerializeField]
        private GameObject _effectPrefab;
        /// <summary>
        /// Pool of effect instances; an inactive entry is free to reuse.
        /// </summary>
        private List<GameObject> _effectObjects = new List<GameObject>();
        /// <summary>
        /// Connections for the category currently shown; they are destroyed when a different
        /// category is built.
        /// </summary>
        private List<GameObject> _connections = new List<GameObject>(16);

        private List<ResearchDescriptor> _researchDescriptors;

        private ResearchVisualGroup _category;

        /// <summary>
        /// Exposes the category currently shown to the tutorial.
        /// </summary>
        public object GetTutorialValue()
        {
            return this._category;
        }

        public void Open(ResearchVisualGroup category)
        {
            ResetScrollPosition(true);
            OpenWindow(category);
        }
        public void Show(ResearchVisualGroup category)
        {
            ResetScrollPosition(true);
            ActivateCore(category);
        }

        protected override void ActivateCore(object data)
        {
            // Any other kind of data is ignored and leaves the previous state unchanged.
            if(!(data is ResearchVisualGroup))
            {
                return;
            }
            
            _category = (ResearchVisualGroup)data;
            
            ParentWindow.SetLocalizedTitle(_category.GetLocalizedName());
            
            // The subscription is tied to Lifetime and is made on each activation.
            Game.State.ResearchLab.ListenResearchesChange(Lifetime, RenewOnResearchesChange);

            // All effects are released first; CheckOnActiveResearch reattaches them to cards that
            // are still in progress.
            foreach (var item in _effectObjects)
            {
                item.SetActive(false);
            }
            if (Cards != null)
            {
                foreach (var card in Cards)
                {
                    card.Effect = null;
                }
            }

            // If this call restored window, then research descriptors
            // are already known and Items are already set.
            if (_researchDescriptors != null &&
                _researchDescriptors.First().VisualGroup == _category && Cards != null)
            {
                foreach(var item in Cards)
                {
                    item.UpdateState();
                    CheckOnActiveResearch(item);
                }

                return;
            }

            // Else remove old items & filled descriptors if exists.
            for (int i = 0; i < _connections.Count; i++)
            {
                _connections[i].SetActive(false);
                Destroy(_connections[i]);
            }
            _connections.Clear();

            HideTreeChildren();

            // OrderBy is stable, so descriptors in the same tier keep the order
            // GetResearchesByCategory gave them.
            _researchDescriptors = Game.Data.GetResearchesByCategory(_category)
                           .OrderBy(i => i.VisualTier).ToList();

            // Starts empty; SetItemWidget adds each card as it is filled.
            Cards = new List<ResearchTreeCard>(_researchDescriptors.Count);
            
            // we have to make sure that CardsPool is initialized on first open
            if (CardsPoolFactory == null)
            {
                InitPoolFactory();
            }

            FillItemsAsync(
                CardsPoolFactory,
                _researchDescriptors,
                SetItemWidget);

            // The scroll height follows the highest tier, for example 4 when the tiers run from 0
            // to 4.
            SetScrollHeight(_researchDescriptors.Max(descriptor => descriptor.VisualTier));
        }

        /// <summary>
        /// Does nothing unless the lab's ActiveResearch is in progress. Otherwise it searches every
        /// active research for this card's id and attaches a pooled or newly made effect to the
        /// card's container.
        /// </summary>
        private void CheckOnActiveResearch(ResearchTreeCard card)
        {
            var research = Game.State.ResearchLab.ActiveResearch;
            if(research == null || research.State != ResearchState.InProgress)
            {
                return;
            }

            var actives = Game.State.ResearchLab.ActiveResearches;

            foreach (var active in actives)
            {
                if (active.Research.ResearchId == card.ResearchDescriptor.ResearchId)
                {
                    // Reuses the first inactive effect, and instantiates a new one only when all
                    // are in use.
                    var effect = _effectObjects.Find(o => !o.activeSelf);

                    if(effect == null)
                    {
                        effect = Instantiate(_effectPrefab);
                        _effectObjects.Add(effect);
                    }

                    card.EffectContainer.AddChild(effect);
                    card.Effect = effect;
                    effect.SetActive(true);

                    break;
                }
            }
        }

        private void SetItemWidget(ResearchTreeCard researchTreeCard, ResearchDescriptor researchDescriptor)
        {
            Cards.Add(researchTreeCard);

            researchTreeCard.ResearchDescriptor = researchDescriptor;
            PlaceTreeItem(researchTreeCard, researchTreeCard.ResearchDescriptor.VisualTier, researchTreeCard.ResearchDescriptor.IndexInTier);

            // A null prefab for the card's incoming connection type means no connection is drawn.
            var connectionPath = Game.UI.TreeConfig.GetConnectionPrefab((TreeConnectionType)researchDescriptor.InConnectionType);
            if (connectionPath != null)
            {
                var connection = Instantiate(connectionPath, _itemsContainer, false);
                connection.transform.localPosition = GetConnectionShiftPosition(researchTreeCard.transform, (TreeConnectionType)researchDescriptor.InConnectionType);
                // The card keeps this view so that UpdateState can mark the connection as
                // satisfied.
                researchTreeCard.ChainConnectionObject(connection.GetComponent<TreeConnectionView>());

                // Moving it to the first sibling makes the UI draw the connection behind the
                // cards.
                connection.transform.SetAsFirstSibling();
                _connections.Add(connection);
            }
            
            researchTreeCard.UpdateState();
            CheckOnActiveResearch(researchTreeCard);
        }

        /// <summary>
        /// Updates only the card whose research changed, looked up by its index in
        /// _researchDescriptors.
        /// </summary>
        private void RenewOnResearchesChange(ResearchInfo changedResearch)
        {
            // A research from another category gives -1 and is ignored.
            var index = _researchDescriptors.FindIndex(x => x.ResearchId == changedResearch.Research.ResearchId);
            if (index >= 0)
            {
                Cards[index].UpdateState(changedResearch);
                var effect = Cards[index].Effect;
                // Any effect is released on every change to this research and reattached while
                // it stays in progress.
                if (effect != null)
                {
                    Cards[index].Effect = null;
                    effect.SetActive(false);
                }
                CheckOnActiveResearch(Cards[index]);
            }
        }

    }
}
