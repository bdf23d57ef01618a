/*
 * Fills a bundle card in the shop by wiring the purchase button to report the product id, showing
 * one consumable row per product item, writing price and name, and picking at most one offer sign.
 * Offer signs are exclusive because every activation first hides all of them. Item rows for
 * currencies absent from the list are not touched here.
 */
using System;
using System.Collections.Generic;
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

        public void Show(Action<string> onPurchase, string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer)
        {
            // AddListener accumulates, so calling Show twice on the same widget makes one click
            // report the product id twice.
            purchaseButton.onClick.AddListener(() => onPurchase(productId));
            
            // Items whose currency matches none of the six rows are skipped; a repeated currency
            // overwrites the earlier amount.
            productItems.ForEach(SetItem);
            
            priceText.text = price;
            nameText.text = productName;
            // With an offer present only ActivateOfferSign runs, and with none every sign is
            // hidden.
            maybeOffer.Do(ActivateOfferSign).DoWhenAbsent(DeactivateAllOfferSigns);
        }

        private void DeactivateAllOfferSigns()
        {
            recommendedSign.SetActive(false);
            saleSign.SetActive(false);
            newSign.SetActive(false);
            // The two VIP ribbons may be unassigned in the prefab, so hiding them is guarded; the
            // other signs are used directly.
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
            // Clearing first keeps only this offer's sign visible even if the widget was shown
            // before.
            DeactivateAllOfferSigns();
            // Offer types not listed here leave every sign hidden.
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
                    // The benefit goes to the ribbon as text, e.g. a Benefit of 20 becomes the
                    // parameter "20".
                    vipMorePowerUpsSign.Show(offer.Benefit.ToString());
                    break;
                case OfferType.VipExtraGold:
                    vipMoreGoldSign.Show(offer.Benefit.ToString());
                    break;
            }
        }

        private void SetItem(ProductItem product)
        {
            if (product.Product == Currency.Bombs)
            {
                bombsItem.Show("x" + product.Amount);
            }
            else if (product.Product == Currency.DoubleGuesses)
            {
                doubleGuessesItem.Show("x" + product.Amount);
            }
            else if (product.Product == Currency.ExtraTimes)
            {
                extraTimesItem.Show("x" + product.Amount);
            }
            else if (product.Product == Currency.Skips)
            {
                skipsItem.Show("x" + product.Amount);
            }
            else if (product.Product == Currency.Gold)
            {
                // Gold shows the bare amount, e.g. "500", while every other currency gets an "x"
                // prefix, e.g. "x3".
                goldItem.Show(product.Amount.ToString());
            }
            else if (product.Product == Currency.Lives)
            {
                livesItem.Show("x" + product.Amount);
            }
        }
    }
}
