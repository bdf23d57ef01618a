/*
 * Offers a promotional product in a popup that lists its bundled consumables and gold amount, with
 * the localized price on the purchase button. Awake hides the popup, wires the close button to
 * Hide and the purchase button to the OnPurchase event, and gets a presenter from the shop
 * provider. Prepare forwards a product and shop location to that presenter, and ShowProduct
 * renders a product's items. Show records the view bundle and activates the object, and OnEnable
 * then applies that bundle.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.UnityDelivery;
using Garvotor.Sylania.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.Presentation.Modal
{
    public class UnityPurchaseConfirmationPromoPopup : MonoBehaviour, BackAble, Hideable, Showable<UnityPurchaseConfirmationPromoPopup>, PurchaseConfirmationPromoPopup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button purchaseButton;
        [SerializeField] private TextMeshProUGUI purchaseButtonText;
        [SerializeField] private TextMeshProUGUI goldAmount;

        [SerializeField] private ShopConsumableItem bombsItem;
        [SerializeField] private ShopConsumableItem doubleGuessesItem;
        [SerializeField] private ShopConsumableItem extraTimesItem;
        [SerializeField] private ShopConsumableItem skipsItem;
        [SerializeField] private ShopConsumableItem livesItem;

        public event Action OnPurchase;
        
        private ViewBundle<UnityPurchaseConfirmationPromoPopup> bundle;
        private PurchaseConfirmationPromoPresenter presenter;

        private void Awake()
        {
            Hide();
            closeButton.onClick.AddListener(Hide);
            // Raises OnPurchase directly, so at least one handler must be subscribed before the
            // button is tapped.
            purchaseButton.onClick.AddListener(() => OnPurchase());
            presenter = ShopPresenterProvider.ProvidePurchaseResultWithPromoPresenter(this);
        }
        
        private void OnEnable()
        {
            // Relies on Show having set the bundle first, since activation is what triggers this
            // method.
            bundle.Apply(this);
        }

        public void OnBack()
        {
            closeButton.SimulateClick();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityPurchaseConfirmationPromoPopup);
        }

        public UniRx.IObservable<UniRx.Unit> Show(ViewBundle<UnityPurchaseConfirmationPromoPopup> viewBundle)
        {
            bundle = viewBundle;
            // The bundle is assigned before activation because SetActive(true) runs OnEnable,
            // which applies it.
            gameObject.SetActive(true);
            return UniRx.Observable.ReturnUnit();
        }

        public virtual void Prepare(ProductDetails product, ShopLocation shopLocation)
        {
            presenter.Present(product, shopLocation);
        }

        public void ShowProduct(ProductDetails product)
        {
            // Clearing all five consumable widgets first means a product shows only the ones it
            // contains. goldAmount is not reset here, so it keeps its last value when a product
            // has no gold item.
            ResetItems();
            product.Items.ForEach(SetItem);
            purchaseButtonText.text = product.LocalizedPrice;
        }

        private void SetItem(ProductItem product)
        {
            // Maps each item's currency to its widget and labels it with the amount, e.g. Amount 3
            // gives "x3". Gold writes the bare number instead, and any other currency is ignored.
            if (product.Product == Currency.Bombs)
            {
                bombsItem.Show("x" + product.Amount);
            } else if (product.Product == Currency.DoubleGuesses)
            {
                doubleGuessesItem.Show("x" + product.Amount);
            } else if (product.Product == Currency.ExtraTimes)
            {
                extraTimesItem.Show("x" + product.Amount);
            }
            else if (product.Product == Currency.Skips)
            {
                skipsItem.Show("x" + product.Amount);
            }
            else if (product.Product == Currency.Lives)
            {
                livesItem.Show("x" + product.Amount);
            }
            else if (product.Product == Currency.Gold)
            {
                goldAmount.text = product.Amount.ToString();
            }
        }

        private void ResetItems()
        {
            bombsItem.Hide();
            doubleGuessesItem.Hide();
            extraTimesItem.Hide();
            skipsItem.Hide();
            livesItem.Hide();
        }
    }
}
