/*
 * Binds a progress stream to the header widget only while the widget is visible. The constructor
 * hooks the widget's show and hide events. Each show opens a fresh subscription that forwards the
 * current streak and goal, and each hide closes it.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Presentation.Widgets
{
    /// <summary>
    /// Shows the streak's progress on the header while the header is on screen.
    /// </summary>
    public class ProgressHeaderWidgetPresenter
    {
        private readonly ProgressHeaderWidget widget;
        private readonly IObservable<GameProgress> gameProgressReceiver;
        /// <summary>
        /// Starts as Disposable.Empty, so a first show, or a hide before any show, can dispose it
        /// without a null check.
        /// </summary>
        private IDisposable subscription = Disposable.Empty;

        public ProgressHeaderWidgetPresenter(ProgressHeaderWidget widget, IObservable<GameProgress> gameProgressReceiver)
        {
            this.widget = widget;
            this.gameProgressReceiver = gameProgressReceiver;
            widget.OnShow += OnShow;
            widget.OnHide += OnHide;
        }

        private void OnShow()
        {
            // Dropping the previous subscription first means two shows in a row leave one live
            // subscription, not two.
            subscription.Dispose();
            subscription = gameProgressReceiver
                .Subscribe(progress => widget.SetProgressValue(progress.CurrentStreak, progress.Goal));
        }

        private void OnHide()
        {
            subscription.Dispose();
        }
    }
}
