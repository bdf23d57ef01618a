/*
 * Carries the categories to offer and the pick callback to a character selection modal. Apply
 * hands both to NotifyPresenter, which raises the modal's ViewOpened event, so a handler must be
 * attached before Apply runs.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class CharacterSelectionBundle : ViewBundle<UnityCharacterSelectionModal>
    {
        private readonly List<Category> categoriesToShow;
        private readonly Action<Category> onPick;

        /// <summary>
        /// Stores the list reference and callback as given; nothing is copied or checked here.
        /// </summary>
        public CharacterSelectionBundle(List<Category> categoriesToShow, Action<Category> onPick)
        {
            this.categoriesToShow = categoriesToShow;
            this.onPick = onPick;
        }

        public void Apply(UnityCharacterSelectionModal view)
        {
            view.NotifyPresenter(categoriesToShow, onPick);
        }
    }
}
