/*
 * Drives the battle board view from game state. It reads per-category scores from the local
 * player's progress in BattleGame snapshots and writes owners and scores into the widget. It also
 * builds UniRx observables that replay the changes between two snapshots as score and tower-owner
 * animations. ShowBattleTransition and ShowPlayerProgress first paint a baseline through
 * ShowBattle, then compare CategoryStatus values and hand each difference to PerformAnimation,
 * which chains AnimateTowerOwner. Animation subscriptions started inside the transition chain are
 * added to the shared Disposer, and its timed delays run on the injected scheduler.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional;
using Functional.Maybe;
using UniRx;

using static Functional.F;
using static Functional.Maybe.Maybe;
using static Functional.Maybe.MaybeSideEffects;

namespace Garvotor.Sylania.BattleMode.Presentation.BattleContent {
    public class BattleContentPresenter {
        private readonly BattleContentWidget widget;
        private readonly CategoryFeedbackWidget categoryFeedbackWidget;
        private readonly BattlePlayerDetailsGateway playerDetails;

        private readonly Disposer subscriptions;
        private readonly IScheduler rxScheduler;

        public event Action<Category> OnCategoryClick;

        protected BattleContentPresenter() { }

        public BattleContentPresenter(BattleContentWidget widget, BattlePlayerDetailsGateway playerDetails,
            Translator translator, Disposer subscriptions, IScheduler rxScheduler) {
            this.widget = widget;
            categoryFeedbackWidget = widget.GetCategoryFeedbackWidget();
            categoryFeedbackWidget.Setup(translator);
            this.playerDetails = playerDetails;

            this.subscriptions = subscriptions;
            this.rxScheduler = rxScheduler;
            widget.OnCategoryClick += category => OnCategoryClick(category);
        }

        /// <summary>
        /// Returns every category to an unowned 0–0 state with forced, non-animated scores and
        /// re-enables the category buttons.
        /// </summary>
        public virtual void Reset() {
            widget.EnableCategoryButtons();
            foreach (var category in EnumEx.GetValues<Category>()) {
                widget.SetCategoryOwner(category, Team.None);
                widget.ForceCategoryScore(category, 0, 0);
            }
        }

        public virtual void ToggleButtonsAvailability(bool toggle) {
            if (toggle) widget.EnableCategoryButtons();
            else widget.DisableCategoryButtons();
        }

        public virtual IObservable<Unit> ShowBattleTransition(BattleGame previousBattle, BattleGame currentBattle,
            CategoryStatus previousOverride = null) {
            // Paints the previous snapshot first so the differences below animate from it; when
            // both arguments are the same battle, scores are forced rather than animated.
            ShowBattle(previousBattle, previousOverride, previousBattle == currentBattle);

            var animations = new List<BattleAnimation>();
            foreach (var category in EnumEx.GetValues<Category>()) {
                var prevStatus = GetCategoryStatus(previousBattle, category);
                // The override replaces only the matching category's previous status, so that
                // category's starting point for the comparison comes from the caller instead of
                // the snapshot.
                if (previousOverride != null && previousOverride.Category == category) {
                    prevStatus = previousOverride;
                }

                var curStatus = GetCategoryStatus(currentBattle, category);

                // Only changed categories animate: a previous status of (2,1) and a current status
                // of (3,1) for one category yield one animation, while identical statuses yield
                // none.
                if (!prevStatus.Equals(curStatus)) {
                    animations.Add(new BattleAnimation(prevStatus, curStatus));
                }
            }

            // The chain is lazy, so the Do callbacks below run only once the caller subscribes to
            // the returned observable.
            IObservable<Unit> finalAnim = Observable.ReturnUnit();
            // When the opponent's current category changes, the feedback is hidden first and one
            // frame is waited, except on the immediate scheduler where DelayFrame gets zero.
            if (GetOpponentAnsweringCategory(previousBattle) != GetOpponentAnsweringCategory(currentBattle)) {
                finalAnim = finalAnim.Do(_ => categoryFeedbackWidget.Hide())
                    .DelayFrame(rxScheduler == Scheduler.Immediate ? 0 : 1);
            }

            foreach (var anim in animations) {
                // Each animation is started, not awaited: its subscription is handed to the shared
                // Disposer, and the chain waits 0.2 s before the next step, so three changed
                // categories add about 0.6 s to the chain.
                finalAnim = finalAnim.Do(_ => subscriptions.Add(PerformAnimation(anim).Subscribe()))
                    .Delay(TimeSpan.FromSeconds(.2f), rxScheduler);
            }

            // Maybe.Do runs now, while the chain is being built, and appends a final step that
            // shows the opponent's new category only when one is present.
            GetOpponentAnsweringCategory(currentBattle).Do(category => {
                finalAnim = finalAnim.Do(_ => categoryFeedbackWidget.Show(category));
            });

            return finalAnim;
        }

        public virtual IObservable<CategoryStatus> ShowPlayerProgress(BattleGame previousBattle,
            Category answeredCategory, int quantityAnswered) {
            // Without an override or skip flag, ShowBattle animates scores toward the previous
            // snapshot before the answered category's step.
            ShowBattle(previousBattle);
            var prevStatus = GetCategoryStatus(previousBattle, answeredCategory);
            // Only the player's side grows: a previous score of 2–1 with 3 answers gives 5–1.
            var newStatus = new CategoryStatus(answeredCategory,
                prevStatus.PlayerTeamScore + quantityAnswered, prevStatus.OpponentTeamScore);

            var anim = new BattleAnimation(prevStatus, newStatus);
            // Emits newStatus for each value the animation emits; when the owner is unchanged,
            // AnimateTowerOwner returns a single unit, so exactly one status is emitted.
            return PerformAnimation(anim).Select(_ => newStatus);
        }

        private void ShowBattle(BattleGame battleGame, CategoryStatus categoryOverride = null,
            bool skipScoreAnimation = false) {
            // Shows the feedback for the opponent's current category when one is present,
            // otherwise hides it.
            GetOpponentAnsweringCategory(battleGame).Do(categoryFeedbackWidget.Show)
                .DoWhenAbsent(categoryFeedbackWidget.Hide);

            foreach (var category in EnumEx.GetValues<Category>()) {
                var status = GetCategoryStatus(battleGame, category);
                if (categoryOverride != null && categoryOverride.Category == category) {
                    status = categoryOverride;
                }

                // Ownership comes straight from the scores, so a tie shows as Team.None.
                widget.SetCategoryOwner(category, status.OwningTeam());
                if (skipScoreAnimation) {
                    widget.ForceCategoryScore(category, status.PlayerTeamScore, status.OpponentTeamScore);
                } else {
                    widget.AnimateMyCategoryScore(category, status.PlayerTeamScore);
                    widget.AnimateOpponentCategoryScore(category, status.OpponentTeamScore);
                }
            }
        }

        private CategoryStatus GetCategoryStatus(BattleGame game, Category category) {
            var gameProgress = game.GetProgress(PlayerId());
            var playerScore = gameProgress.GetPlayerTeamScore(category);
            var opponentScore = gameProgress.GetOpponentTeamScore(category);
            return new CategoryStatus(category, playerScore, opponentScore);
        }

        private IObservable<Unit> PerformAnimation(BattleAnimation battleAnimation) {
            // Score animations are widget calls that are not awaited; only the tower ownership
            // change is returned as an observable.
            if (battleAnimation.OriginPlayerScore != battleAnimation.DestinationPlayerScore) {
                widget.AnimateMyCategoryScore(battleAnimation.Category, battleAnimation.DestinationPlayerScore);
            }

            if (battleAnimation.OriginOpponentScore != battleAnimation.DestinationOpponentScore) {
                widget.AnimateOpponentCategoryScore(battleAnimation.Category, battleAnimation.DestinationOpponentScore);
            }

            return AnimateTowerOwner(battleAnimation.Category, battleAnimation.OriginTeam(),
                battleAnimation.DestinationTeam());
        }

        private IObservable<Unit> AnimateTowerOwner(Category category, Team originTeam, Team destinationTeam) {
            // An unchanged owner needs no tower animation, so a unit that completes at once is
            // returned.
            if (originTeam == destinationTeam) return Observable.ReturnUnit();

            var animation = widget.HideCategory(originTeam, category);
            // The running character appears only when the tower passes from one real team to the
            // other; a change from None to PlayerTeam just hides and then shows.
            if (originTeam != Team.None && destinationTeam != Team.None)
                animation = animation.SelectMany(_ => widget.ShowRunningCharacter(originTeam, category));
            animation = animation.SelectMany(_ => widget.ShowCategory(destinationTeam, category));
            return animation;
        }

        private Maybe<Category> GetOpponentAnsweringCategory(BattleGame battleGame) {
            var playerProgress = battleGame.GetProgress(PlayerId());
            // Read from the local player's progress, so the category is seen from that player's
            // side.
            return playerProgress.GetFirstOpponentCurrentCategory();
        }

        private long PlayerId() => playerDetails.GetId().Value;
    }
}
