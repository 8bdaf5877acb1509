using System;
using System.Text.RegularExpressions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A text that reports taps on it. A location tag in the text, written as
    /// "&lt;loc pos=X,Y&gt;", makes the tap hand that location to the listeners; a text without
    /// one hands them null.
    /// </summary>
    public class TextEx : Text, IPointerClickHandler
    {
        [Serializable]
        public class ClickEvent : UnityEvent<object>
        {
        }

        private static readonly Regex LocationTag = new Regex(@"<loc pos=(-?\d+),(-?\d+)>");

        [SerializeField]
        private ClickEvent _onClickEvent = new ClickEvent();

        public ClickEvent OnClickEvent => _onClickEvent;

        public void OnPointerClick(PointerEventData eventData)
        {
            _onClickEvent.Invoke(FindLink());
        }

        private object FindLink()
        {
            var match = LocationTag.Match(text ?? string.Empty);
            if (!match.Success)
            {
                return null;
            }
            return new KingdomLocation(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value));
        }
    }
}
