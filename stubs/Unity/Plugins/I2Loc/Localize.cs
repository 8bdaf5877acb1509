// Stands in for I2 Localization (I2.Loc): shows its term's translation in the Text on its object.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        [SerializeField]
        private string _term;

        public string Term
        {
            get { return _term; }
            set
            {
                _term = value;
                OnLocalize();
            }
        }

        private void OnEnable()
        {
            LocalizationManager.OnLocalizeEvent += OnLocalize;
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalize;
        }

        private void OnLocalize()
        {
            // Only a UI Text is updated here; I2's Localize also drives other components.
            Text text = GetComponent<Text>();
            if (enabled && text != null && !string.IsNullOrEmpty(_term))
                text.text = LocalizationManager.GetTermTranslation(_term);
        }
    }
}
