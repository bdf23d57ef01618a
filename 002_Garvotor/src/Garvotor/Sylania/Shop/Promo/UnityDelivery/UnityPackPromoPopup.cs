/*
 * Unity view for the pack promo popup. It gets its presenter from the provider on Awake and starts
 * inactive. Show(PackPromo) writes the price, discount and item quantities, then activates the
 * object. Both the close button and Hide run the display handler's close and then emit on
 * onCloseSubject. Show(ViewBundle) returns that subject, so navigation learns when the popup has
 * been closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;


using Garvotor.Sylania.Shop.Promo.Presentation;
using Garvotor.Sylania.Shop.Infrastructure.Provider;

namespace Garvotor.Sylania.Shop.Promo.UnityDelivery
{
    public class UnityPackPromoPopup : MonoBehaviour, PackPromoPopup, Hideable, Showable<UnityPackPromoPopup> 
    {
        [SerializeField] TextMeshProUGUI discount;
        [SerializeField] TextMeshProUGUI originalPrice;
        [SerializeField] PurchaseButton purchaseButton;
        /// <summary>
        /// Each entry pairs a currency key with the text that shows its quantity.
        /// SetPackItemsValues needs every currency in a promo to appear here exactly once.
        /// </summary>
        [SerializeField] List<PackItem> items;
        [SerializeField] Button close;
        [SerializeField] PopupDisplayHandler displayHandler;

        /// <summary>
        /// Returned from Show(ViewBundle) and signalled each time Hide finishes, so a caller can
        /// wait on it for the close.
        /// </summary>
        private readonly Subject<Unit> onCloseSubject = new Subject<Unit>();
        private PackPromoPopupBundle viewBundle;

        private PackPromoPopupPresenter presenter;
      
        /// <summary>
        /// Deactivating the object at the end keeps the popup hidden until Show(PackPromo)
        /// activates it again. Listeners and the presenter are set up first so they exist before
        /// any show.
        /// </summary>
        private void Awake()
        {
            close.onClick.AddListener(Hide);
            presenter = ShopPresenterProvider.ProvidePackPromoPopupPresenter(this);
            purchaseButton.button.onClick.AddListener(OnPurchase);
            displayHandler.Setup(gameObject);
            gameObject.SetActive(false);
        }

        private void OnPurchase()
        {
            presenter.Purchase();
        }

        /// <summary>
        /// The fields are filled while the object is still inactive, and the object is activated
        /// only at the end.
        /// </summary>
        public void Show(PackPromo packPromo)
        {
            SetOriginalPrice(packPromo);
            SetDiscountValue(packPromo);
            SetPurchaseButtonValues(packPromo);
            SetPackItemsValues(packPromo.Items);
            gameObject.SetActive(true);
        }

        private void SetDiscountValue(PackPromo packPromo)
        {
            // Appends a percent sign, so a Discount of 30 displays as "30%".
            discount.text = packPromo.Discount + "%";
        }

        private void SetOriginalPrice(PackPromo packPromo)
        {
            // If OriginalPrice is absent, the price text object is deactivated instead of being
            // given text.
            packPromo.OriginalPrice.Do(original => originalPrice.text = original).DoWhenAbsent(() => originalPrice.gameObject.SetActive(false));
        }

        /// <summary>
        /// Builds a lookup from currency to text field and sets one text per promo item, so a promo
        /// with gold 500 sets the gold field to "500". ToDictionary throws if two entries share a
        /// currency, and the indexer throws if a promo item's currency has no matching entry.
        /// </summary>
        private void SetPackItemsValues(List<PackPromoItem> packPromoItems)
        {
            Dictionary<string, TextMeshProUGUI> dictionaryItems = items.ToDictionary(key => key.currency, value => value.quantity);
            packPromoItems.ForEach(item => dictionaryItems[item.Currency].text = item.Quantity.ToString());
        }

        private void SetPurchaseButtonValues(PackPromo packPromo)
        {
            purchaseButton.currentPrice.text = packPromo.CurrentPrice;
        }

        public void NotifyPresenter(PackPromo packPromo)
        {
            presenter.Present(packPromo);
        }

        /// <summary>
        /// Does not deactivate the object itself. It relies on the display handler's close, then
        /// emits Unit on onCloseSubject once that close observable emits.
        /// </summary>
        public void Hide()
        {
            displayHandler.Close("close").Subscribe(_ => onCloseSubject.OnNext(Unit.Default));
        }

        public Type GetViewType()
        {
            return typeof(UnityPackPromoPopup);
        }

        /// <summary>
        /// Keeps the bundle, lets it apply itself to this popup, and returns the close stream. That
        /// stream emits on every later Hide, not only the first one.
        /// </summary>
        public IObservable<Unit> Show(ViewBundle<UnityPackPromoPopup> viewBundle)
        {
            this.viewBundle = (PackPromoPopupBundle) viewBundle;
            viewBundle.Apply(this);
            return onCloseSubject;
        }

        [Serializable]
        public class PurchaseButton
        {
            public Button button;
            public TextMeshProUGUI currentPrice;
        }

        [Serializable]
        public class PackItem
        {
            public TextMeshProUGUI quantity;
            public string currency;
        }
    }
}
