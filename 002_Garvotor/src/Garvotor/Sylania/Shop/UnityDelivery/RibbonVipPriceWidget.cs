/*
 * Hides or shows a VIP price ribbon. Show writes the price string before activating the object.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Functional.Maybe;
using UnityEngine;
using TMPro;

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
