/*
 * Hides or shows a VIP benefit ribbon. Show fills the localized text's positional parameter before
 * activating the object.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Functional.Maybe;
using UnityEngine;
using Garvotor.UnityTranslationClient;


namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class RibbonVipBenefitWidget : MonoBehaviour
    {
        [SerializeField] private ParameterizedLocalizedTextMeshPro benefitText;
        
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(string benefitParam)
        {
            // The text is refreshed first so the ribbon appears with the new value.
            benefitText.RefreshByPosition(benefitParam);
            gameObject.SetActive(true);
        }
    }
}
