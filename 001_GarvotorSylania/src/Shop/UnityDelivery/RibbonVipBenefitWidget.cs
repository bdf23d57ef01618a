/*
 * Shows or hides a ribbon; Show refreshes its localized text with the benefit value as a
 * positional parameter before activating it.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class RibbonVipBenefitWidget : MonoBehaviour
    {
        [SerializeField] private UnityTranslationClient.ParameterizedLocalizedTextMeshPro benefitText;
        
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(string benefitParam)
        {
            benefitText.RefreshByPosition(benefitParam);
            gameObject.SetActive(true);
        }
    }
}
