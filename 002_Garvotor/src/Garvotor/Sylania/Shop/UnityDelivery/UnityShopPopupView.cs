/*
 * A Unity shop popup that sends close requests out through OnClose and lets its presenter fill the
 * shop. Awake gets the presenter from ShopPresenterProvider, wires the close button, sets up the
 * display handler and deactivates the object. Show stores the view bundle and then activates, so
 * OnEnable applies that bundle. Prepare then picks the title, starts the open animation and asks
 * the presenter to present the shop for a location. Hide and OnBack both go through the display
 * handler or the close button rather than toggling the object directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using ButtonExtensions = Garvotor.Sylania.Utils.ButtonExtensions;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopPopupView : MonoBehaviour, ShopPopupView, BackAble, Hideable, Showable<UnityShopPopupView>
    {
        [SerializeField] private Transform shopContainer;
        [SerializeField] private UnityShopWidget shopPrefab;
        [SerializeField] private Button closeButton;
        [SerializeField] private GameObject notEnoughGoldTitle;
        [SerializeField] private GameObject shopTitle;
        [SerializeField] private PopupDisplayHandler displayHandler;
        /// <summary>
        /// Emits only when the close button fires, whether tapped or simulated by OnBack; nothing
        /// in this view hides itself on it, so subscribers decide what closing does.
        /// </summary>
        public ISubject<Unit> OnClose = new Subject<Unit>();

        private ShopPopupPresenter presenter;

        private ViewBundle<UnityShopPopupView> bundle;

        private void Awake()
        {
            presenter = ShopPresenterProvider.ProvideShopPopupPresenter(this);
            closeButton.onClick.AddListener(OnCloseButtonClick);

            displayHandler.Setup(gameObject);

            // The popup starts hidden and stays so until Show activates it.
            gameObject.SetActive(false);
        }

        private void OnCloseButtonClick()
        {
            OnClose.OnNext(Unit.Default);
        }

        void Update()
        {
            // Runs every frame, so particle renderers in shop widgets instantiated after Awake
            // also end up on this layer.
            OverrideEffectsSortingLayer("PopupsEffects");
        }

        public IObservable<Unit> Show(ViewBundle<UnityShopPopupView> viewBundle)
        {
            bundle = viewBundle;
            // The bundle must be stored before activation because OnEnable applies it as soon as
            // the object becomes active.
            gameObject.SetActive(true);

            return Observable.ReturnUnit();
        }

        public virtual void Hide()
        {
            // Subscribing is what starts the close; the returned observable is otherwise ignored.
            displayHandler.Close("close").Subscribe();
        }

        public Type GetViewType()
        {
            return GetType();
        }

        public virtual ShopWidget GenerateShop()
        {
            // Each call adds another widget under shopContainer; earlier widgets are not removed
            // here.
            var shop = Instantiate(shopPrefab, shopContainer);
            return shop;
        }

        private void OverrideEffectsSortingLayer(string effectsSortingLayerName)
        {
            List<ParticleSystemRenderer> renderers =
                gameObject.GetComponentsInChildren<ParticleSystemRenderer>().ToList();
            renderers.ForEach(particleSystemRenderer =>
            {
                particleSystemRenderer.sortingLayerName = effectsSortingLayerName;
            });
        }

        private void OnEnable()
        {
            bundle.Apply(this);
        }

        public void OnBack()
        {
            // Back goes through the close button's listener, so it raises OnClose exactly like a
            // tap.
            ButtonExtensions.SimulateClick(closeButton);
        }

        public void Prepare(ShopLocation shopLocation, bool showSubscriptions, bool showNotEnoughGoldTitle)
        {
            // Exactly one of the two titles is active, chosen by the flag.
            notEnoughGoldTitle.SetActive(showNotEnoughGoldTitle);
            shopTitle.SetActive(!showNotEnoughGoldTitle);
            displayHandler.Open(string.Empty).Subscribe();
            presenter.Present(shopLocation, showSubscriptions);
        }
    }
}
