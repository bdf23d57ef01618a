/*
 * Shows the battle countdown only during its last minute. While the widget is visible, each
 * seconds-left value shows the timer if it is 60 or less and hides it otherwise. The subscription
 * follows the widget's OnShow and OnHide events.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
  public class GameTimerWidgetPresenter
  {
    private GameTimerWidget gameTimerWidget;
    private IObservable<int> secondsLeftReceiver;
    private readonly Disposer subscriptions = Disposer.Create();

    public GameTimerWidgetPresenter(GameTimerWidget gameTimerWidget, IObservable<int> secondsLeftReceiver)
    {
      this.gameTimerWidget = gameTimerWidget;
      this.secondsLeftReceiver = secondsLeftReceiver;
      this.gameTimerWidget.OnShow += ListenEvents;
      this.gameTimerWidget.OnHide += StopListeningEvents;
    }

    private void ListenEvents()
    {
      secondsLeftReceiver.Subscribe(
        (secondsLeft) => {
          ShowTimer(secondsLeft);
    }).AddTo(subscriptions);
    }

    private void StopListeningEvents()
    {
      subscriptions.Dispose();
    }

    private void ShowTimer(int secondsLeft)
    {
      // For example, 61 hides the timer, while 60 and 0 show it; negative values also show it.
      if(secondsLeft <= 60)
      {
        gameTimerWidget.ShowTimer(secondsLeft);
        return;
      }
      gameTimerWidget.HideTimer();
    }
  }
}
