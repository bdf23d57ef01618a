/*
 * A full-screen Unity shop view that gets its presenter from ShopPresenterProvider in Awake and
 * hides itself right away. Show stores the view bundle before activating, because OnEnable applies
 * that bundle when the object turns on. Prepare asks the presenter to present. Through
 * ShopScreenView the view exposes GenerateShop, which adds shop widgets under a container, and
 * UpdateStockBar, which writes counts to the stock bar. Unlike the popup view, Hide just
 * deactivates the object.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Presentation;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopScreenView : MonoBehaviour, ShopScreenView, Hideable, Showable<UnityShopScreenView>
    {
        [SerializeField] private StockBarWidget stockBarWidget;
        [SerializeField] private Transform shopContainer;
        [SerializeField] private UnityShopWidget shopPrefab;

        private ShopScreenPresenter presenter;

        private ViewBundle<UnityShopScreenView> bundle;

        private void Awake()
        {
            presenter = ShopPresenterProvider.ProvideShopScreenPresenter(this);
            Hide();
        }

        public IObservable<Unit> Show(ViewBundle<UnityShopScreenView> viewBundle)
        {
            bundle = viewBundle;
            // Set before activation so OnEnable applies the bundle just passed in.
            gameObject.SetActive(true);

            return Observable.ReturnUnit();
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return GetType();
        }

        public virtual ShopWidget GenerateShop()
        {
            var shop = Instantiate(shopPrefab, shopContainer);
            return shop;
        }

        /// <summary>
        /// Each power-up passes its amount together with its infinite flag, which the widget gets
        /// as a separate value, while gold has only a plain count.
        /// </summary>
        public virtual void UpdateStockBar(ShopCurrencyPowerUp extraTimes, ShopCurrencyPowerUp bombs, ShopCurrencyPowerUp skips, ShopCurrencyPowerUp doubleGuesses, int gold)
        {
            stockBarWidget.SetExtraTimes(extraTimes.Amount, extraTimes.Infinite);
            stockBarWidget.SetBombs(bombs.Amount, bombs.Infinite);
            stockBarWidget.SetSkips(skips.Amount, skips.Infinite);
            stockBarWidget.SetDoubleGuesses(doubleGuesses.Amount, doubleGuesses.Infinite);
            stockBarWidget.SetGold(gold);
        }

        private void OnEnable()
        {
            bundle.Apply(this);
        }

        public void Prepare()
        {
            presenter.Present();
        }
    }
}
