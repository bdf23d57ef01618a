/*
 * Unity widget that lists gold products using a standard prefab and a VIP prefab. It gets its
 * presenter in Awake, presents on every enable, and destroys all created products on disable so
 * they can be rebuilt cleanly. Each Display call instantiates one widget under this transform and
 * records it for Reset.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using Garvotor.Translation;

namespace Garvotor.Sylania.Shop.UnityDelivery {
    public class UnityShopGoldProductsWidget : MonoBehaviour, ShopGoldProductsWidget
    {
        [SerializeField] ShopGoldWidget standardGoldPrefab;
        [SerializeField] ShopGoldWidget vipGoldPrefab;
        [SerializeField] UnityShop shop;

        private readonly List<GameObject> products = new List<GameObject>();

        private ShopGoldProductsWidgetPresenter goldProductsWidgetPresenter;

        public event Action<string> OnPurchase;

        public virtual void Reset()
        {
            products.ForEach(Destroy);
            products.Clear();
        }

        void Awake()
        {
            goldProductsWidgetPresenter =
                Garvotor.Sylania.Shop.Infrastructure.Provider.ShopPresenterProvider.ProvideShopGoldProductsWidgetPresenter(shop, this);
        }

        private void OnEnable()
        {
            goldProductsWidgetPresenter.Present();
        }

        private void OnDisable()
        {
            Reset();
        }

        /// <summary>
        /// Only the amount is taken from the product item; its currency is not passed to the gold
        /// widget.
        /// </summary>
        public void DisplayStandardProduct(string productId, string price, ProductItem productItem, Functional.Maybe.Maybe<Offer> offerType)
        {
            var product = AddGoldProduct(standardGoldPrefab, OnPurchase, productId,  price, productItem.Amount,
                offerType);
            products.Add(product.gameObject);
        }
        public void DisplayVipProduct(string productId, string price, ProductItem productItem, Functional.Maybe.Maybe<Offer> maybeOffer)
        {
            var product = AddGoldProduct(vipGoldPrefab, OnPurchase, productId, price, productItem.Amount, maybeOffer);
            products.Add(product.gameObject);
        }

        /// <summary>
        /// The OnPurchase parameter hides the event of the same name. Callers pass the event's
        /// delegate as it is at that moment, so handlers added later are not included.
        /// </summary>
        private ShopGoldWidget AddGoldProduct(ShopGoldWidget prefab, Action<string> OnPurchase, string productId, string price, int amount, Functional.Maybe.Maybe<Offer> offerType)
        {
            var gold = Instantiate(prefab, transform);
            gold.Initialize(OnPurchase, productId, price, amount, offerType);
            return gold;
        }
    }
}
