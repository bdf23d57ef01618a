/*
 * Drives a character-selection modal. The constructor subscribes to the view's events and builds a
 * minishop presenter for the view's minishop widget. When the view opens with a list of categories
 * and a pick callback, it shows only those category buttons, with play and back hidden. Selecting
 * a category records it, focuses its character, shows play and back, and opens the power-up
 * minishop for that category. Back returns the view to selection, and play passes the recorded
 * category to the callback and hides the modal.
 */
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Translation;
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public class CharacterSelectionModalPresenter
    {
        private readonly CharacterSelectionModal view;

        private Category selectedCategory;
        /// <summary>
        /// Replaced each time the view opens, and invoked by OnPlayAction, so play only works after
        /// ViewOpened has fired at least once.
        /// </summary>
        private Action<Category> onPickCallback;
        private MinishopWidgetPresenter minishopPresenter;

        /// <summary>
        /// Leaves the view unset and subscribes to no events, so this presenter reacts to nothing.
        /// </summary>
        protected CharacterSelectionModalPresenter() { }

        public CharacterSelectionModalPresenter(
            CharacterSelectionModal view,
            Translator translator,
            MinishopWidgetPresenterFactory minishopPresenterFactory)
        {
            this.view = view;

            view.Setup(translator);
            view.OnSelect += OnClick;
            view.OnPlayAction += OnPlayAction;
            view.OnBackAction += OnBackAction;
            view.ViewOpened += OnViewOpened;
            minishopPresenter = minishopPresenterFactory.Create(view.GetMinishopWidget());
        }

        private void OnViewOpened(List<Category> categoriesToShow, Action<Category> onPick)
        {
            onPickCallback = onPick;
            view.ToggleCategoryButtons(categoriesToShow);
            view.TogglePlayButton(false);
            view.ToggleBackButton(false);
            view.Show();
        }

        private void ToggleMinishop(Category category)
        {
            view.TogglePowerUpsMinishop(true);
            minishopPresenter.PresentForClassicMode(true, category);
        }

        public void OnClick(Category category)
        {
            // Kept after OnBackAction, which resets only the view, so the last selection stays
            // until another click replaces it.
            selectedCategory = category;
            view.SetCategoryData(category);
            view.FocusCategoryCharacter(category);
            view.TransitionToCategory();
            view.TogglePlayButton(true);
            view.ToggleBackButton(true);
            ToggleMinishop(category);
        }

        public void OnPlayAction()
        {
            onPickCallback(selectedCategory);
            Hide();
        }

        public void OnBackAction()
        {
            view.UnfocusCategoryCharacters();
            view.TransitionToSelection();
            view.TogglePlayButton(false);
            view.ToggleBackButton(false);
        }

        private void Hide()
        {
            view.Hide();
        }
    }
}
