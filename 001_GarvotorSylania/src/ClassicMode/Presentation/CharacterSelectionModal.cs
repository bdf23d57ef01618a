/*
 * Modal for choosing a category character. It raises select, play and back events. It enables the
 * buttons for a given list of active categories. Focus and transition calls move it between the
 * selection view and a single category. Setup passes in the translator, and a power-ups minishop
 * can be toggled.
 */
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Translation;
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public interface CharacterSelectionModal
    {
        event Action<Category> OnSelect;
        event Action OnPlayAction;
        event Action OnBackAction;
        /// <summary>
        /// ViewOpened passes the list of categories and a callback that takes the chosen Category.
        /// </summary>
        event Action<List<Category>, Action<Category>> ViewOpened;

        void Setup(Translator translator);

        void ToggleCategoryButtons(List<Category> activeCategories);

        void Show();
        
        void Hide();

        void TogglePlayButton(bool active);

        void ToggleBackButton(bool active);

        void FocusCategoryCharacter(Category categoryToFocus);

        void SetCategoryData(Category category);

        void TransitionToCategory();

        void UnfocusCategoryCharacters();

        void TransitionToSelection();

        void TogglePowerUpsMinishop(bool isActive);

        MinishopWidget GetMinishopWidget();
    }
}
