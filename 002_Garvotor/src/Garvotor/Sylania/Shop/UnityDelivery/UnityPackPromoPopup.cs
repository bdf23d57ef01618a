/*
 * Unity view for the pack promo popup. Navigation calls Show with a PackPromoPopupBundle, and the
 * bundle hands its PackPromo to NotifyPresenter. The presenter then calls back Show(PackPromo),
 * which fills in the price and item quantities and activates the object. The close button routes
 * to Hide and the purchase button to the presenter, which hides the popup after buying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Presentation;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityPackPromoPopup : MonoBehaviour, PackPromoPopup, Hideable, Showable<UnityPackPromoPopup>
    {
        [SerializeField] public TextMeshProUGUI title;
        [SerializeField] public UnityEngine.UI.Image image;
        [SerializeField] public PurchaseButton purchaseButton;
        [SerializeField] public List<PackItem> items;
        [SerializeField] public UnityEngine.UI.Button close;

        [SerializeField] private PopupDisplayHandler displayHandler;
        
        private UnityEngine.PackPromoPopupBundle viewBundle;
        private PackPromoPopupPresenter presenter;

        private void Awake()
        {
            close.onClick.AddListener(Hide);
            // The presenter is created per view instance, with this popup as its view.
            presenter = ShopPresenterProvider.ProvidePackPromoPopupPresenter(this);
            purchaseButton.button.onClick.AddListener(OnPurchase);

            displayHandler.Setup(gameObject);
            // Starts hidden after setup; Show(PackPromo) activates it.
            gameObject.SetActive(false);
        }

        private void OnPurchase()
        {
            presenter.Purchase();
    
        }

        public void Show(PackPromo packPromo)
        {
            SetPurchaseButtonValues(packPromo);
            SetPackItemsValues(packPromo.Items);
            gameObject.SetActive(true);
        }

        private void SetPackItemsValues(List<PackPromoItem> packPromoItems)
        {
            // Each serialized PackItem is keyed by its currency string, and two slots with the
            // same currency make ToDictionary throw.
            Dictionary<string, TextMeshProUGUI> dictionaryItems =
                items.ToDictionary(key => key.currency, value => value.quantity);

            packPromoItems.ForEach(item =>
            {
                // Currency names come from item.Product.ToString() in PromoOfferModule, so a promo
                // item with no matching slot throws KeyNotFoundException. Slots with no promo item
                // keep their previous text.
                dictionaryItems[item.Currency].text = item.Quantity.ToString();
            });
        }

        private void SetPurchaseButtonValues(PackPromo packPromo)
        {
            // Only the current price is displayed, formatted with the default double ToString.
            purchaseButton.currentPrice.text = packPromo.CurrentPrice.ToString();
        }
        
        public void NotifyPresenter(PackPromo packPromo)
        {
            presenter.Present(packPromo);
        }

        public void Hide()
        {
            displayHandler.Close("close").Subscribe();
        }

        public Type GetViewType()
        {
            return typeof(UnityPackPromoPopup);
        }

        public IObservable<Unit> Show(ViewBundle<UnityPackPromoPopup> viewBundle)
        {
            // Any bundle other than PackPromoPopupBundle fails this cast with
            // InvalidCastException.
            this.viewBundle = (UnityEngine.PackPromoPopupBundle)viewBundle;
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }
        
        [Serializable]
        public class PurchaseButton
        {
            public UnityEngine.UI.Button button;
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
