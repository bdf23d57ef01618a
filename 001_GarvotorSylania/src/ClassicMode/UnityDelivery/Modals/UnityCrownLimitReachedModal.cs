/*
 * Tells the player that a crown limit has been reached and runs an optional callback when the
 * modal is dismissed. ShowLimitReached stores the callback as a Maybe and activates the modal. The
 * close button and back both deactivate it, then run the callback if one is stored.
 */
using System;
using Garvotor.Sylania.ClassicMode.Presentation.Modals;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Utils;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class UnityCrownLimitReachedModal : MonoBehaviour, BackAble, CrownLimitReachedModal, Hideable, Showable<UnityCrownLimitReachedModal>
    {
        [SerializeField] private Button closeButton;

        /// <summary>
        /// Starts as Nothing, so closing before any ShowLimitReached call runs no callback.
        /// </summary>
        private Maybe<Action> OnOk = Maybe<Action>.Nothing;

        private void Awake()
        {
            Hide();
            closeButton.onClick.AddListener(OnCloseButtonClick);
        }

        public IObservable<Unit> Show(ViewBundle<UnityCrownLimitReachedModal> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        public virtual void ShowLimitReached(Action onOk)
        {
            // ToMaybe turns a null callback into Nothing.
            OnOk = onOk.ToMaybe();
            gameObject.SetActive(true);
        }

        public void OnBack()
        {
            OnCloseButtonClick();
        }

        private void OnCloseButtonClick()
        {
            gameObject.SetActive(false);
            // OnOk is not cleared afterwards, so a later close without a new ShowLimitReached runs
            // the same callback again.
            OnOk.Do(action => action());
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityCrownLimitReachedModal);
        }
        
        public static CrownLimitReachedModalViewBundle GetBundle(Action onOk)
        {
            return new CrownLimitReachedModalViewBundle(onOk);
        }

        public void Prepare(Action onOk)
        {
            ShowLimitReached(onOk);
        }
    }
}
