/*
 * Runs the battle category modal. The constructor wires the view's open, close and back-button
 * events once. Each opening subscribes the play button so that it starts a streak for the chosen
 * category behind a loader and then navigates to the question screen. Subscriptions made on
 * opening gather in a disposer that is disposed when the view closes.
 */
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Utilities.Rx;
using System;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.BattleCategory
{
    public class BattleCategoryModalPresenter
    {
        private readonly BattleCategoryModal view;
        private readonly BattlePlayerDetailsGateway playerDetails;
        private readonly Func<BattleGame, Category, IObservable<Unit>> startStreak;
        /// <summary>
        /// Holds only the subscriptions made in OnViewOpened, so play-button handlers from an
        /// earlier opening are released when the view closes.
        /// </summary>
        private readonly Disposer subscriptions = new Disposer();
        private readonly MinishopWidgetPresenter minishopWidgetPresenter;

        public BattleCategoryModalPresenter(BattleCategoryModal view, StartStreak startStreak, LoaderView loader, BattlePlayerDetailsGateway playerDetails, MinishopWidgetPresenterFactory minishopWidgetPresenterFactory)
        {
            this.view = view;
            this.playerDetails = playerDetails;
            // Wraps the StartStreak action so that every streak start passes through
            // Loader.ShowLoading with the given loader view.
            this.startStreak = (battleGame, category) => Loader.Presentation.Loader.ShowLoading(startStreak.Execute(battleGame, category), loader);
            SubscribeToViewOpened();
            SubscribeToBackButton();
            SubscribeToViewClosed();
            minishopWidgetPresenter = minishopWidgetPresenterFactory.Create(view.GetMinishopWidget());
            // Presented once here and again on each opening in OnViewOpened.
            minishopWidgetPresenter.PresentForBattleMode();
        }

        private long PlayerId()
        {
            return playerDetails.GetId().Value;
        }

        private void SubscribeToViewOpened()
        {
            view.ViewOpened += OnViewOpened;
        }

        private void SubscribeToBackButton()
        {
            // This subscription isn't added to subscriptions, so closing the view doesn't release
            // it.
            view.OnBackButtonClicked().Subscribe(_ => Close());
        }

        private void SubscribeToViewClosed()
        {
            view.ViewClosed += OnViewClosed;
        }

        private void Close()
        {
            view.Close();
        }

        private void OnViewClosed()
        {
            subscriptions.Dispose();
        }

        private void OnViewOpened(BattleGame battleGame, Category category)
        {
            // Progress is captured when the modal opens, before any streak starts, and this
            // snapshot is the one passed to NavigateToQuestion.
            var battleProgress = battleGame.GetProgress(PlayerId());
            minishopWidgetPresenter.PresentForBattleMode();
            subscriptions.Add(
                view.OnPlayButtonClicked(category)
                    .SelectMany(_ => startStreak(battleGame, category))
                    .Subscribe(_ =>
                    {
                        view.NavigateToQuestion(battleGame, battleProgress, category);
                    })
            );
        }
    }
}
