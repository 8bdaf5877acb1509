/*
 * Displays one resource amount in the HUD, colors it by the sign of that resource's inventory
 * delta, and plays a floating delta animation when the amount changes. A parent control calls Init
 * to refresh the amount and AnimateDelta for each change. Clicking the value opens a purchase
 * window chosen by resource type.
 */
using System.Collections;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using DG.Tweening;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Controls
{
    public class HudResourceItem : MonoBehaviour
    {
        [SerializeField]
        public ResourceType _resourceType;
        [SerializeField]
        private Text _valueText;
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private Image _background;
        [SerializeField]
        private Color _normalColor;
        [SerializeField]
        private Color _negativeColor;
        
        private float _fadeDuration = 0.15f;
        private float _totalAnimDuration = 0.8f;
        private float _delayBetweenAnimations = 0.55f;

        public void Init()
        {
            ulong value = State.Inventory.GetResource(_resourceType); 
            SetupAmount(value);
        }

        public void SetupAmount(ulong amount)
        {
            _valueText.text = amount.ToResourceString(false);
            // The color follows the item's Delta, not the amount, so a zero delta still uses the
            // normal color.
            bool isPositive = State.Inventory.GetEx(_resourceType.ToItemId()).Delta >= 0;
            _valueText.color = isPositive ? _normalColor : _negativeColor;
        }

        public void AnimateDelta(int value)
        {
            Flibustiers.Client.Assets.System.Core.Game.CoroutineProvider.StartCoroutine(Animate(value));
        }

        private IEnumerator Animate(int count)
        {
            // A clone of the value text floats away on its own; ignoreLayout keeps it from
            // shifting the sibling layout, and the clone is destroyed after the full 0.8 seconds.
            var valueCopy = Instantiate(_valueText.gameObject, transform, false);
            var text = valueCopy.GetComponent<Text>();
            var layoutElement = valueCopy.AddComponent<LayoutElement>();
            layoutElement.ignoreLayout = true;

            Destroy(valueCopy, _totalAnimDuration);

            valueCopy.transform.localScale = Vector3.one;
            // Positive counts get a leading plus and green, while zero and negative counts get no
            // plus and red. The text starts fully transparent, fades in over 0.15 seconds, and
            // drifts 40 left and 30 down from where it started.
            text.text = (count > 0 ? "+" : string.Empty) + count.ToCommaString();
            text.color = (count > 0 ? Color.green : Color.red).WithAlpha(0);
            text.DOFade(1, _fadeDuration);
            valueCopy.transform.DOLocalMove(new Vector3(-40, -30), _totalAnimDuration).SetRelative();

            if (_background != null)
            {
                _background.DOFade(0.5f, 0.3f).OnComplete(() => _background.DOFade(0, 0.3f));
            }

            yield return new WaitForSeconds(_delayBetweenAnimations);
        }
        public void OnValueClick()
        {
            // The Gold value opens bank offers; every other resource opens the shop tab.
            bool isDrablGem = _resourceType == ResourceType.Gold;
            
            if (isDrablGem)
            {
                UI.GetTab(WindowId.BankOffers, 0).Open(_resourceType);
            }
            else
            {
                UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, 0).Open(_resourceType);
            }
        }
    }
}
