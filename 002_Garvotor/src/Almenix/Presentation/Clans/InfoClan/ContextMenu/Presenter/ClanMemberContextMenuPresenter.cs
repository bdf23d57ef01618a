/*
 * Hides a clan member's context menu after five seconds, or at once when one of its buttons is
 * pressed. The timer starts when the view is enabled and is cancelled when the view is disabled or
 * destroyed. The view forwards its Unity lifecycle calls here and calls OnButtonPressed from each
 * button it builds.
 */
using System;
using Almenix.Presentation.Clans.InfoClan.ContextMenu.View;
using Functional.Maybe;
using UniRx;

namespace Almenix.Presentation.Clans.InfoClan.ContextMenu.Presenter
{
    public class ClanMemberContextMenuPresenter
    {
        private readonly IClanMemberContextMenuView view;
        private readonly CompositeDisposable buttonDisposables = new CompositeDisposable();
        private Maybe<IDisposable> autoHideDisposable;
        /// <summary>
        /// Seconds the menu stays visible before the timer hides it.
        /// </summary>
        private const double ContextMenuTtlInSeconds = 5;

        public ClanMemberContextMenuPresenter(IClanMemberContextMenuView view)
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

        private void StartAutoHide()
        {
            // Cancels any earlier timer so that re-enabling the menu restarts the countdown
            // instead of running two timers.
            Dispose();
            autoHideDisposable =
                Observable.Timer(TimeSpan.FromSeconds(ContextMenuTtlInSeconds)).Subscribe(_ => Hide()).ToMaybe();
        }

        private void Hide()
        {
            view.Hide();
        }

        private void Dispose()
        {
            // Does nothing when no timer has been started yet.
            autoHideDisposable.Do(disposable => { disposable.Dispose(); });
            // A CompositeDisposable stays disposed once disposed, so this guard keeps repeated
            // Dispose calls to a single disposal.
            if (!buttonDisposables.IsDisposed)
            {
                buttonDisposables.Dispose();
            }
        }

        public void OnButtonPressed()
        {
            // Stops the pending timer first, so it cannot fire again after the menu has already
            // been hidden by this press.
            Dispose();
            Hide();
        }
    }

    public static class ClanMemberContextMenuProvider
    {
        public static ClanMemberContextMenuPresenter ProvideClanMemberContextMenuPresenter(
            IClanMemberContextMenuView view)
        {
            return new ClanMemberContextMenuPresenter(view);
        }
    }
}
