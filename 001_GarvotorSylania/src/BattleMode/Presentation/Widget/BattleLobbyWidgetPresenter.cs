/*
 * Drives the battle lobby widget: it shows the player's Elo rating, sets up the minishop for
 * battle mode and starts a battle when play is pressed. The constructor turns the start-battle
 * action into a function that shows a spinner while the battle is created, and takes the lives
 * check from the inventory gateway. On play, a player with enough lives gets the button disabled
 * and a battle started, and the result is raised through OnBattleCreated; otherwise the
 * out-of-lives popup is shown. Subscriptions go into a Disposer owned by the caller.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
  public class BattleLobbyWidgetPresenter
  {
    /// <summary>
    /// A handler must be attached before a battle is created, because OnBattleCreationSuccessful
    /// invokes this event without a null check.
    /// </summary>
    public event Action<BattleGame> OnBattleCreated;

    private readonly BattleLobbyWidget widget;
    private readonly BattleEloRatingGateway battleEloRatingGateway;
    private readonly Func<bool, IObservable<BattleGame>> startBattle;
    private readonly Func<IObservable<Maybe<BattleGame>>> refreshBattle;
    private readonly Func<bool> hasEnoughLives;
    private readonly Disposer subscriptions;
    private readonly BattleOutOfLivesPopupGateway outOfLivesGateway;

    private MinishopWidgetPresenter minishopPresenter;

    protected BattleLobbyWidgetPresenter() { }
    
    public BattleLobbyWidgetPresenter(
      BattleLobbyWidget widget, 
      StartBattle startBattle,
      BattleEloRatingGateway battleEloRatingGateway,
      LoaderView spinnerLoader, 
      Disposer parentSubscriptions, 
      BattleInventoryGateway inventoryGateway, 
      BattleOutOfLivesPopupGateway outOfLivesGateway,
      MinishopWidgetPresenterFactory minishopPresenterFactory)
    {
      this.widget = widget;
      this.battleEloRatingGateway = battleEloRatingGateway;

      // Each call runs Execute with the tutorial flag and wraps that observable in ShowLoading, so
      // the spinner is tied to that one request.
      this.startBattle = isTutorial => startBattle.Execute(isTutorial).ShowLoading(spinnerLoader);
      hasEnoughLives = inventoryGateway.HasEnoughLives;

      subscriptions = parentSubscriptions;
      this.outOfLivesGateway = outOfLivesGateway;

      minishopPresenter = minishopPresenterFactory.Create(widget.GetMinishopWidget());
      minishopPresenter.PresentForBattleMode();

      widget.OnPlayButtonClick += OnPlayButtonClick;
    }

    public virtual void Present()
    {
      PrepareOutOfLivesRewardedVideo();
      minishopPresenter.PresentForBattleMode();
      widget.EnableButton();

      // An error from the Elo lookup becomes Nothing, so a failed lookup disables the rating
      // display rather than ending the subscription with an unhandled error.
      IDisposable subscription = battleEloRatingGateway.FindEloRating()
        .Catch((Exception exception) => Observable.Return(Maybe<BattlePlayerEloRating>.Nothing))
        .Subscribe(maybeElo => maybeElo
          .Do(ShowEloRating)
          .DoWhenAbsent(DisableEloRating));

      subscriptions.Add(subscription);
    }

    private void PrepareOutOfLivesRewardedVideo()
    {
      // The video is requested on Present, before the player presses play and reaches the popup.
      if (!hasEnoughLives())
      {
        outOfLivesGateway.RequestVideoReward();
      }
    }

    public virtual void OnPlayButtonClick(bool isTutorial = false)
    {
      if (hasEnoughLives())
      {
        // The button is disabled before the request so repeated clicks cannot start a second
        // battle; Present enables it again.
        widget.DisableButton();

        IDisposable subscription = startBattle(isTutorial).Subscribe(OnBattleCreationSuccessful);
        subscriptions.Add(subscription);
      }
      else outOfLivesGateway.ShowPopup();
    }

    private void OnBattleCreationSuccessful(BattleGame battleGame)
    {
      OnBattleCreated(battleGame);
    }

    private void ShowEloRating(BattlePlayerEloRating rating)
    {
      widget.ShowPlayerRatingElo(rating.Value);
    }

    private void DisableEloRating()
    {
      widget.DisablePlayerRatingElo();
    }
  }
}
