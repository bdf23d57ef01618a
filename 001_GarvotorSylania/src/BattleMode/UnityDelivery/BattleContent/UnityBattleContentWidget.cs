/*
 * Implements BattleContentWidget over serialized lists of towers, tied characters, category
 * buttons and running characters, and finds entries in each list by category. Clicks on buttons
 * surface through OnCategoryClick. Score calls go to the button of the given category. Ownership
 * calls choose which of three visuals a category shows: the player's tower, the opponent's tower,
 * or the tied character for Team.None. Show, hide and running methods return UniRx observables so
 * that callers can chain animations. Each lookup uses First, so every list needs an entry for any
 * category passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Presentation.BattleContent;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent
{
    public class UnityBattleContentWidget : MonoBehaviour, BattleContentWidget
    {
        [SerializeField] private List<Tower> myTowers;
        [SerializeField] private List<Tower> opponentTowers;
        [SerializeField] private List<ButtonCharacter> tiedCharacters;
        [SerializeField] private List<BattleCategoryButton> categoryButtons;
        [SerializeField] private List<RunningCharacter> runningCharacters;
        [SerializeField] private CategoryFeedbackWidget categoryFeedbackWidget;
        /// <summary>
        /// Raised with the category of whichever button was clicked; it is null until something
        /// subscribes, which the Awake handler guards with ?.
        /// </summary>
        public event Action<Category> OnCategoryClick;

        /// <summary>
        /// Each button receives a handler that reads OnCategoryClick when clicked. The click then calls
        /// its current subscribers with the button's own category.
        /// </summary>
        private void Awake()
        {
            categoryButtons.ForEach(button => { button.BindButton(category => OnCategoryClick?.Invoke(category)); });
        }

        public void EnableCategoryButtons()
        {
            categoryButtons.ForEach(component => component.EnableButton());
        }

        public void DisableCategoryButtons()
        {
            categoryButtons.ForEach(component => component.DisableButton());
        }

        /// <summary>
        /// Sets both numbers instantly, for example when restoring a saved state, where
        /// AnimateMy/OpponentCategoryScore would count up to them instead.
        /// </summary>
        public void ForceCategoryScore(Category category, int myScore, int opponentScore)
        {
            GetButtonOfCategory(category).ForceMyScore(myScore);
            GetButtonOfCategory(category).ForceOpponentScore(opponentScore);
        }

        public void AnimateOpponentCategoryScore(Category category, int finalScore)
        {
            GetButtonOfCategory(category).AnimateOpponentScore(finalScore);
        }

        public void AnimateMyCategoryScore(Category category, int finalScore)
        {
            GetButtonOfCategory(category).AnimateMyScore(finalScore);
        }

        public UniRx.IObservable<Unit> ShowRunningCharacter(Team originTeam, Category category)
        {
            var runningCharacter = GetRunningCharacter(category);

            // PlayerTeam runs left to right and OpponentTeam right to left. For any other value,
            // including Team.None, the observable completes at once without animating.
            switch (originTeam)
            {
                case Team.PlayerTeam:
                    return runningCharacter.ShowLeftToRight();
                case Team.OpponentTeam:
                    return runningCharacter.ShowRightToLeft();
                default:
                    return Observable.ReturnUnit();
            }
        }

        public UniRx.IObservable<Unit> HideCategory(Team team, Category category)
        {
            // Uses the same team-to-list mapping as SetCategoryOwner, so hiding for Team.None
            // hides the tied character of that category.
            var animableCategory = GetAnimableCategoryByTeam(team, category);
            return animableCategory.HideAnimated();
        }

        public UniRx.IObservable<Unit> ShowCategory(Team team, Category category)
        {
            var animableCategory = GetAnimableCategoryByTeam(team, category);
            return animableCategory.ShowAnimated();
        }

        /// <summary>
        /// Exactly one of the three visuals ends up shown for the category. For example,
        /// OpponentTeam hides the player's tower and the tied character and shows the opponent's
        /// tower. These calls switch instantly, unlike ShowCategory and HideCategory.
        /// </summary>
        public void SetCategoryOwner(Category category, Team owningTeam)
        {
            switch (owningTeam)
            {
                case Team.PlayerTeam:
                    GetAnimableCategory(myTowers, category).Show();
                    GetAnimableCategory(tiedCharacters, category).Hide();
                    GetAnimableCategory(opponentTowers, category).Hide();
                    break;

                case Team.OpponentTeam:
                    GetAnimableCategory(myTowers, category).Hide();
                    GetAnimableCategory(tiedCharacters, category).Hide();
                    GetAnimableCategory(opponentTowers, category).Show();
                    break;

                case Team.None:
                    GetAnimableCategory(myTowers, category).Hide();
                    GetAnimableCategory(tiedCharacters, category).Show();
                    GetAnimableCategory(opponentTowers, category).Hide();
                    break;

                default:
                    // Reached only for values outside the three named members, such as a Team cast
                    // from an unknown int.
                    throw new ArgumentOutOfRangeException("owningTeam", owningTeam, null);
            }
        }

        private BattleCategoryButton GetButtonOfCategory(Category category)
        {
            // First throws InvalidOperationException if no button has this category. If two
            // buttons share one, only the earlier in the list is used.
            return categoryButtons.First(button => { return button.Category() == category; });
        }

        /// <summary>
        /// Maps PlayerTeam to myTowers, OpponentTeam to opponentTowers and None to tiedCharacters.
        /// Other values throw.
        /// </summary>
        private AnimableCategory GetAnimableCategoryByTeam(Team team, Category category)
        {
            switch (team)
            {
                case Team.PlayerTeam:
                    return GetAnimableCategory(myTowers, category);
                case Team.OpponentTeam:
                    return GetAnimableCategory(opponentTowers, category);
                case Team.None:
                    return GetAnimableCategory(tiedCharacters, category);
                default:
                    throw new ArgumentOutOfRangeException("team", team, null);
            }
        }

        /// <summary>
        /// The two overloads differ only in list type, and each returns the first entry whose
        /// category matches, typed as AnimableCategory.
        /// </summary>
        private AnimableCategory GetAnimableCategory(List<Tower> towers, Category category)
        {
            return towers.First(tower => tower.Category() == category);
        }

        private AnimableCategory GetAnimableCategory(List<ButtonCharacter> characters, Category category)
        {
            return characters.First(character => character.Category() == category);
        }

        private RunningCharacter GetRunningCharacter(Category category)
        {
            // As with the button lookup, a category that no running character has makes First
            // throw.
            return runningCharacters.First(character =>
            {
                return character.Category() == category;
            });
        }

        /// <summary>
        /// Returns the serialized widget itself, so callers drive category feedback directly rather
        /// than through this class.
        /// </summary>
        public CategoryFeedbackWidget GetCategoryFeedbackWidget()
        {
            return categoryFeedbackWidget;
        }
    }
}
