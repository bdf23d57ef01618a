using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.I18n
{
    /// <summary>
    /// Shows on its Text the localized text of localizationId; Refresh puts its values into it.
    /// </summary>
    public class I18nText : MonoBehaviour
    {
        public string localizationId;

        private void Start()
        {
            Refresh();
        }

        public void Refresh(params object[] replaceObj)
        {
            var text = GetComponent<Text>();
            var texts = I18N.GetInstance().i18nTexts;
            if (text == null || texts == null || string.IsNullOrEmpty(localizationId))
            {
                return;
            }
            text.text = texts.GetText(localizationId, replaceObj);
        }
    }
}
