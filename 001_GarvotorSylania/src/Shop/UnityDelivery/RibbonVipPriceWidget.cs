/*
 * Shows a ribbon with the given price string written into its text, or hides it by deactivating
 * its game object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class RibbonVipPriceWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI price;
        
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(string priceValue)
        {
            price.text = priceValue;
            gameObject.SetActive(true);
        }
    }
}
