/*
 * Battle board showing per-category scores for the player's team and the opponent's team. Category
 * clicks come back through OnCategoryClick and can be switched off with DisableCategoryButtons.
 * ForceCategoryScore sets both scores at once, while each side's score can also be animated
 * separately. Showing, hiding and the running character return observables, so callers can wait
 * before the next step.
 */
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using System;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.BattleContent
{
    public interface BattleContentWidget
    {
        event Action<Category> OnCategoryClick;

        void EnableCategoryButtons();

        void DisableCategoryButtons();

        void ForceCategoryScore(Category category, int myScore, int opponentScore);

        void AnimateOpponentCategoryScore(Category category, int finalScore);

        void AnimateMyCategoryScore(Category category, int finalScore);

        void SetCategoryOwner(Category category, Team owningTeam);

        IObservable<Unit> HideCategory(Team team, Category category);

        IObservable<Unit> ShowCategory(Team team, Category category);

        IObservable<Unit> ShowRunningCharacter(Team originTeam, Category category);

        CategoryFeedbackWidget GetCategoryFeedbackWidget();
    }

    /// <summary>
    /// The side a category belongs to, or the side acting on it; None is for neither side.
    /// </summary>
    public enum Team
    {
        PlayerTeam,
        OpponentTeam,
        None
    }
}
