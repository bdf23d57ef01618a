/*
 * Shows the piggy bank rules as a popup whose open and close transitions belong to
 * PopupDisplayHandler. The close button, the back action and Hide all end in the handler's "close"
 * transition, while Show activates the object and returns the handler's open observable.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PiggyBank.UnityDelivery
{
    internal class UnityPiggyBankRulesView : MonoBehaviour, BackAble, Hideable, Showable<UnityPiggyBankRulesView>
    {
        [SerializeField]
        Button closeButton;

        [SerializeField]
        PopupDisplayHandler popupDisplayHandler;


        void Awake()
        {
            gameObject.SetActive(false);
            popupDisplayHandler.Setup(gameObject);

            // Subscribed once for the view's lifetime; SelectMany starts a close for every click.
            this.closeButton.OnClickAsObservable()
                .SelectMany(_ => Close())
                .Subscribe();
        }

        IObservable<Unit> Close()
        {
            return popupDisplayHandler.Close("close");
        }

        public void OnBack()
        {
            // Back goes through the close button, so it follows the same subscribed close path.
            closeButton.SimulateClick();
        }

        public void Hide()
        {
            Close().Subscribe();
        }
        
        public Type GetViewType()
        {
            return GetType();
        }

        public IObservable<Unit> Show(ViewBundle<UnityPiggyBankRulesView> viewBundle)
        {
            gameObject.SetActive(true);
            
            return popupDisplayHandler.Open();
        }


    }
}
