/*
 * Unity widget for a single promo bundle. Awake gets the presenter, wires the purchase button and
 * hides the container. Each enable asks the presenter to present, and the presenter can call Show
 * with the bundle's name, price and items. Each item is routed to its matching consumable slot by
 * currency.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopPromoBundleWidget : MonoBehaviour, ShopPromoBundleWidget
    {
        [SerializeField] UnityEngine.UI.Button purchaseButton;
        [SerializeField] ShopConsumableItem bombsItem;
        [SerializeField] ShopConsumableItem doubleGuessesItem;
        [SerializeField] ShopConsumableItem extraTimesItem;
        [SerializeField] ShopConsumableItem skipsItem;
        [SerializeField] ShopConsumableItem goldItem;
        [SerializeField] ShopConsumableItem livesItem;
        [SerializeField] TMPro.TextMeshProUGUI priceText;
        [SerializeField] TMPro.TextMeshProUGUI nameText;

        [SerializeField] UnityShop shop;
        [SerializeField] GameObject container;

        public event Action OnPurchase;

        private ShopPromoBundleWidgetPresenter presenter;

        void Awake()
        {
            presenter = Garvotor.Sylania.Shop.Infrastructure.Provider.ShopPresenterProvider.ProvideShopPromoBundlePresenter(this, shop);

            // The lambda reads OnPurchase when the button is clicked, so it uses the handlers
            // present at that moment rather than those present during Awake.
            purchaseButton.onClick.AddListener(() => OnPurchase());
            // Only the inner container is hidden, so the widget stays enabled and its OnEnable
            // still runs.
            Hide();
        }

        private void OnEnable()
        {
            presenter.Present();
        }

        /// <summary>
        /// Only the slots for currencies in productItems are updated; the other slots keep whatever
        /// they showed before.
        /// </summary>
        public void Show(String productName, String price, List<ProductItem> productItems)
        {
            container.SetActive(true);
            productItems.ForEach(SetItem);
            priceText.text = price;
            nameText.text = productName;
        }

        public void Hide()
        {
            container.SetActive(false);
        }

        /// <summary>
        /// Gold is shown as a plain number, while the other currencies get an "x" prefix: 500 gold
        /// shows "500" and 3 bombs shows "x3". A currency with no matching branch is ignored.
        /// </summary>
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
                goldItem.Show(product.Amount + "");
            }
            else if (product.Product == Currency.Lives)
            {
                livesItem.Show("x" + product.Amount);
            }
        }
    }
}
