using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    /// <summary>
    /// Base for the tree tabs (research, hero skills): cards are pooled, placed in rows by tier
    /// (tier 0 on top) and columns by their index in the tier, and joined by connection views
    /// placed between a card and the row above it.
    /// </summary>
    public abstract class TreeComponent<T> : AnItemsTab where T : MonoBehaviour
    {
        [SerializeField] protected T _cardPrefab;
        [SerializeField] protected float _tierHeight = 250f;
        [SerializeField] protected float _columnWidth = 250f;

        protected List<T> Cards { get; set; } = new List<T>();

        protected PoolFactory<T> CardsPoolFactory { get; private set; }

        protected void InitPoolFactory()
        {
            CardsPoolFactory = new PoolFactory<T>(() => SpawnWidget(_itemsContainer, _cardPrefab));
        }

        protected void PlaceTreeItem(T card, int tier, int indexInTier)
        {
            card.transform.localPosition = new Vector3(indexInTier * _columnWidth, -tier * _tierHeight, 0f);
        }

        /// <summary>
        /// A side connection sits half a column beside the card; every other kind half a row above.
        /// </summary>
        protected Vector3 GetConnectionShiftPosition(Transform card, TreeConnectionType type)
        {
            switch (type)
            {
                case TreeConnectionType.Left:
                    return card.localPosition + new Vector3(-_columnWidth / 2f, 0f, 0f);
                case TreeConnectionType.Right:
                    return card.localPosition + new Vector3(_columnWidth / 2f, 0f, 0f);
                default:
                    return card.localPosition + new Vector3(0f, _tierHeight / 2f, 0f);
            }
        }

        /// <summary>
        /// The container is made tall enough for tiers 0 to maxTier.
        /// </summary>
        protected void SetScrollHeight(int maxTier)
        {
            var rect = _itemsContainer.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, (maxTier + 1) * _tierHeight);
        }

        /// <summary>
        /// Returns every card to the pool.
        /// </summary>
        protected void HideTreeChildren()
        {
            if (Cards == null || CardsPoolFactory == null)
            {
                return;
            }

            foreach (var card in Cards)
            {
                card.gameObject.SetActive(false);
                CardsPoolFactory.Push(card);
            }

            Cards.Clear();
        }
    }
}
