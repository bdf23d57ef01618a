/*
 * Keeps the battle header's score bar and category in step with three event streams while the
 * widget is visible. The subscriptions are made when the widget raises OnShow and released when it
 * raises OnHide. The category of a new question is only stored at first. It is pushed to the
 * widget when the ready-to-answer stream fires, so the header changes category at answer time
 * rather than when the question arrives.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
  public class BattleProgressHeaderWidgetPresenter
  {
    private readonly BattleProgressHeaderWidget widget;
    private readonly IObservable<CurrentPlayerScores> playersScoreReceiver;
    private readonly IObservable<NewQuestion> newQuestionReceiver;
    private readonly IObservable<Unit> readyToAnswerReceiver;
    private readonly Disposer subscriptions = Disposer.Create();
    /// <summary>
    /// Carries the category from the new-question subscription to the ready-to-answer subscription.
    /// </summary>
    private Category currentCategory;

    public BattleProgressHeaderWidgetPresenter(
      BattleProgressHeaderWidget battleProgressHeaderWidget, 
      IObservable<CurrentPlayerScores> playersScoreReceiver, 
      IObservable<NewQuestion> newQuestionReceiver, 
      IObservable<Unit> readyToAnswerReceiver)
    {
      widget = battleProgressHeaderWidget;
      this.playersScoreReceiver = playersScoreReceiver;
      this.newQuestionReceiver = newQuestionReceiver;
      this.readyToAnswerReceiver = readyToAnswerReceiver;

      widget.OnShow += ListenEvents;
      widget.OnHide += StopListeningEvents;
    }

    private void ListenEvents()
    {
      playersScoreReceiver.Subscribe(UpdatePlayersScore).AddTo(subscriptions);
      newQuestionReceiver.Subscribe(
        (newQuestion) => {
          currentCategory = newQuestion.Question.Category;
        }).AddTo(subscriptions);
      readyToAnswerReceiver.Subscribe(
        (_) => {
        // Uses whatever category was stored last; a ready signal before any new question passes
        // the field's initial value.
        widget.SetCategory(currentCategory);
      }).AddTo(subscriptions);
    }

    private void StopListeningEvents()
    {
      subscriptions.Dispose();
    }

    private void UpdatePlayersScore(CurrentPlayerScores currentPlayerScores)
    {
      widget.SetProgress(currentPlayerScores.Player, currentPlayerScores.Opponent);
    }
  }
}
