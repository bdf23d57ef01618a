/*
 * Hosts the shop popup, which starts inactive, opens and closes through a display handler, spawns
 * shop widgets under a container, and reports close requests through the OnClose subject. The back
 * action simulates a close-button click, so it takes the same path. Every frame, particle
 * renderers under the popup are moved onto the popup effects sorting layer.
 */
using System.Linq;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopPopupView : MonoBehaviour, ShopPopupView, BackAble
    {
        [SerializeField] private Transform shopContainer;
        [SerializeField] private UnityShopWidget shopPrefab;
        [SerializeField] private GameObject notEnoughGoldTitle;
        [SerializeField] private GameObject shopTitle;
        [SerializeField] private Button closeButton;
        [SerializeField] private PopupDisplayHandler displayHandler;

        public ISubject<Unit> OnClose = new Subject<Unit>();

        private void Awake()
        {
            closeButton.onClick.AddListener(OnCloseButtonClick);
            displayHandler.Setup(gameObject);
            gameObject.SetActive(false);
        }

        private void OnCloseButtonClick()
        {
            // The button does not call Hide itself; it only emits on OnClose.
            OnClose.OnNext(Unit.Default);
        }

        private void Update()
        {
            // This runs every frame, so particle renderers added after opening, such as those in
            // newly generated shop widgets, also get the layer.
            OverrideEffectsSortingLayer("PopupsEffects");
        }

        public virtual void Show(bool showNotEnoughGoldTitle = true)
        {
            // The two titles are exclusive, and the default shows the not-enough-gold title.
            notEnoughGoldTitle.SetActive(showNotEnoughGoldTitle);
            shopTitle.SetActive(!showNotEnoughGoldTitle);
            // Subscribing starts the transition returned by the handler; its result is ignored.
            displayHandler.Open(string.Empty).Subscribe();
        }

        public virtual void Hide()
        {
            displayHandler.Close("close").Subscribe();
        }

        public virtual ShopWidget GenerateShop()
        {
            var shopWidget = Instantiate(shopPrefab, shopContainer);
            return shopWidget;
        }

        private void OverrideEffectsSortingLayer(string effectsSortingLayerName)
        {
            var particleSystemRendererList = gameObject.GetComponentsInChildren<ParticleSystemRenderer>().ToList();
            particleSystemRendererList.ForEach(particleSystemRenderer =>
            {
                particleSystemRenderer.sortingLayerName = effectsSortingLayerName;
            });
        }

        public void OnBack()
        {
            closeButton.SimulateClick();
        }
        
    }
}
