/*
 * Displays one consumable amount row that deactivates itself in Awake; Show activates the row and
 * writes the amount text, and Hide deactivates it.
 */
using System;
using UnityEngine;
using TMPro;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class ShopConsumableItem : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI amountText;

        void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Show(String amount)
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
