/*
 * Fills a single-product shop card with its amount and price, wires the purchase button to report
 * the product id, and shows at most one offer sign, either the new sign or a VIP price ribbon.
 * Every activation first hides both signs.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using Functional.Maybe;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class ShopProductWidget : MonoBehaviour
    {
        [SerializeField] private Button purchaseButton;
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private TextMeshProUGUI priceText;
        [SerializeField] private GameObject newSign;
        [SerializeField] private RibbonVipPriceWidget vipPriceSign;

        public void Initialize(Action<string> onPurchase, string productId, string price, int amount, Maybe<Offer> maybeOffer)
        {
            // Listeners accumulate, so initializing the same widget twice reports the product id
            // twice per click.
            purchaseButton.onClick.AddListener(() => onPurchase(productId));

            amountText.text = amount.ToString();
            priceText.text = price;
            maybeOffer.Do(ActivateOfferSign).DoWhenAbsent(DeactivateAllOfferSigns);
        }

        private void DeactivateAllOfferSigns()
        {
            // The VIP price ribbon may be unassigned in the prefab, hence the null check.
            if (vipPriceSign != null)
            {
                vipPriceSign.Hide();
            }

            newSign.SetActive(false);
        }

        private void ActivateOfferSign(Offer offer)
        {
            DeactivateAllOfferSigns();
            switch (offer.Type)
            {
                case OfferType.VipPrice:
                    // The ribbon appears only when the offer carries a price; a VipPrice offer
                    // without one, or any other offer type, leaves both signs hidden.
                    offer.Price.Do(vipPriceSign.Show);
                    break;
                case OfferType.New:
                    newSign.SetActive(true);
                    break;
            }
        }
    }
}
