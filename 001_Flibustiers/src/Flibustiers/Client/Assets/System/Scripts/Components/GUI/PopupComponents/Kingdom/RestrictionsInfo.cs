/*
 * Base for panels that list restrictions as rows. Subclasses supply a map from restriction name to
 * a completed flag, and UpdateRestrictions rebuilds one row per entry under the container.
 */
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
    public abstract class RestrictionsInfo : APropertyBindableBehaviour
    {
        [SerializeField] public GameObject _restrictionItem;
        [SerializeField] public Transform _restrictionsContainer;

        protected abstract void Subscribe(Lifetime lifetime);
        protected abstract Dictionary<string, bool> GetRestrictions();

        protected virtual void UpdateRestrictions()
        {
            foreach (Transform restriction in _restrictionsContainer)
            {
                // Destroy takes effect at the end of the frame, so each row is hidden first to
                // make it disappear at once.
                restriction.gameObject.SetActive(false);
                Object.Destroy(restriction.gameObject);
            }

            var restrictions = GetRestrictions();
            foreach (var restriction in restrictions)
            {
                var item = Instantiate(_restrictionItem);
                item.transform.SetParent(_restrictionsContainer);
                item.transform.localScale = Vector3.one;
                // The value is copied to a local so each row's callback returns its own entry; the
                // key "Level" gives the caption "Level_caption".
                var completed = restriction.Value;
                var widget = item.GetComponent<RestrictionItem>();
                widget.Init($"{restriction.Key}_caption", () => completed);
            }

            RebindAll();
        }
    }
}
