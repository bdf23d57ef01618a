/*
 * One selectable entry in a language list. It carries a language code, writes the same display
 * name into four text labels, and toggles a selected marker. Clicks on the Button on the same
 * GameObject are raised again as OnSelected.
 */
using System;
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class LanguageItem : MonoBehaviour
    {
        [SerializeField] private string languageCode;
        [SerializeField] private TextMeshProUGUI oldLanguageName;
        [SerializeField] private TextMeshProUGUI oldLanguageName2;
        [SerializeField] private UnityEngine.UI.Text languageName;
        [SerializeField] private UnityEngine.UI.Text languageName2;
        [SerializeField] private GameObject selectedObject;

        public event Action OnSelected;
        
        private void Awake()
        {
            // GetComponent requires this GameObject to carry a UnityEngine.UI.Button.
            GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => OnSelected.Invoke());
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Unselect()
        {
            // Only languageName swaps with selectedObject; the other three labels keep their
            // current visibility.
            languageName.gameObject.SetActive(true);
            selectedObject.SetActive(false);
        }

        public void Select()
        {
            languageName.gameObject.SetActive(false);
            selectedObject.SetActive(true);
        }

        public string LanguageCode()
        {
            return languageCode;
        }

        public void SetLanguageName(string langName)
        {
            oldLanguageName.text = langName;
            oldLanguageName2.text = langName;
            languageName.text = langName;
            languageName2.text = langName;
        }
    }
}
