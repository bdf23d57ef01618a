/*
 * Presents the end-of-battle modal for the current player. On open it loads the player's progress
 * and checkmate result, then resets the reward area and shows only the Elo change and crown reward
 * that apply; for friendly team duels it also hides the play-again button. Close and play-again
 * clicks are forwarded to the view, and the closed event disposes the load subscription.
 */
using System.Linq;
using UniRx;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Utilities.Rx;
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public class EndOfBattleModalPresenter
    {
        private readonly EndOfBattleModal view;
        private readonly BattleFeatureCheckerGateway featureChecker;
        private readonly BattlePlayerDetailsGateway playerDetails;

        private readonly Disposer subscriptions = Disposer.Create();

        /// <summary>
        /// Leaves every field null and attaches no view handlers.
        /// </summary>
        protected EndOfBattleModalPresenter () { }

        public EndOfBattleModalPresenter(EndOfBattleModal view, 
            BattleFeatureCheckerGateway featureChecker,
            BattlePlayerDetailsGateway playerDetails)
        {
            this.view = view;
            this.featureChecker = featureChecker;
            this.playerDetails = playerDetails;

            view.ViewOpened += OnViewOpened;
            view.ViewClosed += OnViewClosed;
            view.CloseButtonClicked += OnCloseButtonClicked;
            view.PlayAgainButtonClicked += OnPlayAgainButtonClicked;
        }

        private void OnViewOpened(BattleGame battleGame)
        {
            var progress = battleGame.GetProgress(PlayerId());
            // Rewards are handled after loading for every game type; the friendly-duel filter that
            // follows only gates hiding the play-again button.
            var disposer =
                view.Load(progress, battleGame.IsFinishedByCheckmate(PlayerId()))
                    .Do(_ => ShowRewardsWhenNecessary(battleGame, progress.TeamStatus, battleGame.Rewards))
                    .Where(_ => battleGame.IsFriendlyTeamDuel())
                    .Do(_ => view.HidePlayAgain())
                    .Subscribe();

            subscriptions.Add(disposer);
        }

        private void OnViewClosed()
        {
            DisposeSubscriptions();
        }

        private void OnCloseButtonClicked()
        {
            view.Close().Subscribe();
        }

        private void OnPlayAgainButtonClicked()
        {
            view.PlayAgain();
        }

        private long PlayerId()
        {
            return playerDetails.GetId().Value;
        }

        private void ShowRewardsWhenNecessary(BattleGame battleGame, TeamStatus status, System.Collections.Generic.IEnumerable<BattleReward> rewards)
        {
            var endOfBattleModal = view;
            var shouldShowEloRating = featureChecker.IsEloRatingEnabled() && !battleGame.IsFriendlyTeamDuel();
            var wasMatchVictorious = status == TeamStatus.WIN;

            // All three parts are hidden first, so only the ones chosen below end up visible.
            endOfBattleModal.HideRewardsContainer();
            endOfBattleModal.HideEloRating();
            endOfBattleModal.HideCrowns();

            // The Elo change is shown only when the feature is enabled and the game is not a
            // friendly team duel.
            if (shouldShowEloRating) endOfBattleModal.ShowEloRating(battleGame.EloDelta);

            if (wasMatchVictorious)
            {
                // Only the first crown reward is used; nothing is shown when the match was not won
                // or a win carries no crown reward.
                rewards.FirstMaybe(battleReward => battleReward.IsCrown())
                    .Select(reward => reward.amount)
                    .Do(endOfBattleModal.ShowCrowns);
            }
        }

        private void DisposeSubscriptions()
        {
            subscriptions.Dispose();
        }
    }
}
