/*
 * Controls the context menu's lifetime: each enable starts a five-second timer that hides the
 * menu, and a button press cancels the timer and hides the menu at once. Disable and destroy also
 * cancel the timer.
 */
using System;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Conversations.Model;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Presentation.Conversations.Views.ContextMenus
{
    public class ConversationContextMenuPresenter
    {
        private readonly CompositeDisposable buttonDisposables = new CompositeDisposable();

        private readonly ConversationContextMenuView view;
        private Maybe<IDisposable> autoHideDisposable;
        
        private const double ContextMenuTtlInSeconds = 5.0;

        public ConversationContextMenuPresenter(ConversationContextMenuView view)
        {
            this.view = view;
        }

        public void OnEnable()
        {
            StartAutoHide();
        }

        public void OnDisable()
        {
            Dispose();
        }

        public void OnDestroy()
        {
            Dispose();
        }

        /// <summary>
        /// Disposing first cancels any earlier timer, so re-enabling restarts the countdown instead
        /// of running two timers.
        /// </summary>
        private void StartAutoHide()
        {
            Dispose();
            autoHideDisposable = Observable.Timer(TimeSpan.FromSeconds(ContextMenuTtlInSeconds))
                .Subscribe(_ => Hide())
                .ToMaybe();
        }

        private void Hide()
        {
            view.Hide();
        }

        /// <summary>
        /// The IsDisposed check keeps buttonDisposables from being disposed twice; once disposed,
        /// it stays disposed.
        /// </summary>
        private void Dispose()
        {
            autoHideDisposable.Do(disposable => disposable.Dispose());
            if (!buttonDisposables.IsDisposed)
            {
                buttonDisposables.Dispose();
            }
        }

        public void OnButtonPressed()
        {
            Dispose();
            Hide();
        }
    }
}
