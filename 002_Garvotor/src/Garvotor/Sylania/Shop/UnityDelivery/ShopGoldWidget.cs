using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    /// <summary>
    /// Shows a gold pack's amount and price and wires its purchase button. It then resets its signs
    /// and shows at most one offer marker: the VIP price ribbon or the new sign.
    /// </summary>
    public class ShopGoldWidget : MonoBehaviour
    {
        [SerializeField] private Button purchaseButton;
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private TextMeshProUGUI priceText;
        [SerializeField] private GameObject newSign;
        [SerializeField] private RibbonVipPriceWidget vipPriceSign;

        public void Initialize(Action<string> onPurchase, string productId, string price, int amount,
            Maybe<Offer> maybeOffer)
        {
            // Listeners accumulate, so initializing the same widget twice doubles the purchase
            // calls per tap.
            purchaseButton.onClick.AddListener(() => { onPurchase(productId); });
            amountText.text = amount.ToString();
            priceText.text = price;
            maybeOffer.Do(ActivateOfferSign).DoWhenAbsent(DeactivateAllOfferSigns);
        }

        private void DeactivateAllOfferSigns()
        {
            // Only the VIP ribbon is optional. newSign is used without a check.
            if (vipPriceSign != null)
            {
                vipPriceSign.Hide();
            }

            newSign.SetActive(false);
        }

        private void ActivateOfferSign(Offer offer)
        {
            DeactivateAllOfferSigns();

            // VipPrice shows the ribbon only when the offer carries a price, otherwise it stays
            // hidden. Unlisted types leave both signs off.
            switch (offer.Type)
            {
                case OfferType.VipPrice:
                    offer.Price.Do(vipPriceSign.Show);
                    break;
                case OfferType.New:
                    newSign.SetActive(true);
                    break;
            }
        }
    }
}
