/*
 * Keeps a consumable's amount label hidden until Show activates it and sets the text; Hide
 * deactivates it again.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class ShopConsumableItem : MonoBehaviour
    {
        [SerializeField] TMPro.TextMeshProUGUI amountText;

        void Awake()
        {
            // Deactivates the object as soon as this component wakes.
            gameObject.SetActive(false);
        }

        public void Show(string amount)
        {
            gameObject.SetActive(true);
            amountText.text = amount;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
