/*
 * Modal shown when a character is won in classic mode. OnWatchVideo passes two Action callbacks to
 * its handler, and OnViewOpened passes the category. The title, name, border and character are set
 * per category. The continue, won crowns and duplicate crowns boxes each have their own show call.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using System;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public interface ICharacterWonModal
    {
        event Action<Action, Action> OnWatchVideo;
        event Action<Category> OnViewOpened;

        void Setup(SoundPlayer soundPlayer);

        void SetScreenTitle(Category category);

        void SetCharacterName(Category category);

        void SetBorderColor(Category category);

        void ShowCharacter(Category character);

        void PlaySound();

        void ShowContinueBox();

        void ShowWonCrownsBox();

        void ShowDuplicateCrownsBox();
    }
}
