/*
 * Shows the lucky spin advice modal and reports the player's choice through OnSpin or OnLeave.
 * Each callback is raised only after the modal's Hide observable emits.
 */
using Garvotor.Sylania.LuckySpin.UnityDelivery;
using Garvotor.Sylania.Loader.UnityDelivery;
using System;
using Garvotor.Sylania.LuckySpin.Presentation;
using Garvotor.Sylania.LuckySpin.Actions;
using Garvotor.Sylania.LuckySpin.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Presentation
{
    public class LuckySpinAdviceModalPresenter
    {
        private readonly LazyInit<LuckySpinAdviceModal> modal;

        public Action OnSpin;
        public Action OnLeave;

        /// <summary>
        /// Leaves modal unset. Present is virtual, so a subclass built through this constructor can
        /// replace it.
        /// </summary>
        protected LuckySpinAdviceModalPresenter()
        {
        }

        public LuckySpinAdviceModalPresenter(LazyInit<LuckySpinAdviceModal> modal)
        {
            this.modal = modal;
        }

        public virtual void Present()
        {
            // Initialize is handed to Get so that the close and spin callbacks are wired on the
            // view before Show is called.
            modal.Get(Initialize).Show();
        }
        
        private void Initialize(LuckySpinAdviceModal view)
        {
            // Both handlers invoke OnLeave or OnSpin directly, so the caller assigns them before
            // the player can tap.
            view.OnClose = () => { modal.Get().Hide().Subscribe(_ => OnLeave()); };
            view.OnSpin = () => { modal.Get().Hide().Subscribe(_ => OnSpin()); };
        }
    
    }
}
