/*
 * Fills one bundle card in the shop. Show wires the purchase button to the callback with the
 * product id. It shows each contained item, sets price and name, and then resets the offer signs.
 * When an offer is present, exactly the one sign for its type is turned on. Items whose currency
 * has no slot are ignored, and slots missing from the list keep their prefab state.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class ShopBundleWidget : MonoBehaviour
    {
        [SerializeField] private Button purchaseButton;
        [SerializeField] private ShopConsumableItem bombsItem;
        [SerializeField] private ShopConsumableItem doubleGuessesItem;
        [SerializeField] private ShopConsumableItem extraTimesItem;
        [SerializeField] private ShopConsumableItem skipsItem;
        [SerializeField] private ShopConsumableItem goldItem;
        [SerializeField] private ShopConsumableItem livesItem;
        [SerializeField] private TextMeshProUGUI priceText;
        [SerializeField] private TextMeshProUGUI nameText;
        [SerializeField] private GameObject newSign;
        [SerializeField] private GameObject saleSign;
        [SerializeField] private GameObject recommendedSign;
        [SerializeField] private RibbonVipBenefitWidget vipMoreGoldSign;
        [SerializeField] private RibbonVipBenefitWidget vipMorePowerUpsSign;


        public void Show(Action<string> onPurchase, string productId, string productName, string price,
            List<ProductItem> productItems, Maybe<Offer> maybeOffer)
        {
            // AddListener appends, so a second Show on the same instance makes one tap invoke
            // onPurchase twice.
            purchaseButton.onClick.AddListener(() => { onPurchase(productId); });
            productItems.ForEach(SetItem);
            priceText.text = price;
            nameText.text = productName;
            // Maybe runs Do only when an offer is present and DoWhenAbsent only when it is
            // missing, so the signs are reset in both cases.
            maybeOffer.Do(ActivateOfferSign).DoWhenAbsent(DeactivateAllOfferSigns);
        }

        private void DeactivateAllOfferSigns()
        {
            recommendedSign.SetActive(false);
            saleSign.SetActive(false);
            newSign.SetActive(false);

            // The VIP ribbons are null-checked, so cards without them may leave those fields
            // unset. The three plain signs have no such check and must be assigned.
            if (vipMorePowerUpsSign != null)
            {
                vipMorePowerUpsSign.Hide();
            }
            
            if (vipMoreGoldSign != null)
            {
                vipMoreGoldSign.Hide();
            }
        }

        private void ActivateOfferSign(Offer offer)
        {
            DeactivateAllOfferSigns();
            
            // Offer types not listed here leave every sign hidden after the reset above.
            switch (offer.Type)
            {
                case OfferType.Recommended:
                    recommendedSign.SetActive(true);
                    break;
                case OfferType.Sale:
                    saleSign.SetActive(true);
                    break;
                case OfferType.New:
                    newSign.SetActive(true);
                    break;
                case OfferType.VipExtraPowerUps:
                    // The benefit is passed as text, for example a benefit of 20 becomes the
                    // positional parameter "20".
                    vipMorePowerUpsSign.Show(offer.Benefit.ToString());
                    break;
                case OfferType.VipExtraGold:
                    vipMoreGoldSign.Show(offer.Benefit.ToString());
                    break;
            }
        }

        /// <summary>
        /// Each check is independent. Gold shows the bare amount while the others get an "x"
        /// prefix, for example Bombs 3 shows "x3" and Gold 500 shows "500". Two entries of one
        /// currency leave the later value shown.
        /// </summary>
        private void SetItem(ProductItem product)
        {
            if (product.Product == Domain.Currency.Bombs)
            {
                bombsItem.Show("x" + product.Amount);
            }

            if (product.Product == Domain.Currency.DoubleGuesses)
            {
                doubleGuessesItem.Show("x" + product.Amount);
            }

            if (product.Product == Domain.Currency.ExtraTimes)
            {
                extraTimesItem.Show("x" + product.Amount);
            }

            if (product.Product == Domain.Currency.Skips)
            {
                skipsItem.Show("x" + product.Amount);
            }

            if (product.Product == Domain.Currency.Gold)
            {
                goldItem.Show(product.Amount.ToString());
            }

            if (product.Product == Domain.Currency.Lives)
            {
                livesItem.Show("x" + product.Amount);
            }
        }
    }
}
