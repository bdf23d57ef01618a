/*
 * Moves the player between battle-mode screens through a shared Navigator. The resumed-game and
 * lobby routes switch to the battle view and start the battle music. The question route and the
 * end-of-battle, rules and category pop-ups change no music. NavigateToQuestion and
 * NavigateToEndOfBattleModal subscribe to the navigation themselves, while the other methods hand
 * its observable back to the caller.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.BattleMode.UnityDelivery.BattleCategory;
using Garvotor.Sylania.BattleMode.UnityDelivery.EndOfBattle;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using System;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public class BattleNavigator
    {
        private readonly Navigator baseNavigator;

        private readonly MusicPlayer musicPlayer;

        /// <summary>
        /// Leaves both fields null, so a subclass built through this constructor must override
        /// every method it calls.
        /// </summary>
        protected BattleNavigator(){ }

        public BattleNavigator(Navigator baseNavigator, MusicPlayer musicPlayer)
        {
            this.baseNavigator = baseNavigator;
            this.musicPlayer = musicPlayer;
        }

        public virtual IObservable<Unit> NavigateToResumedGame(BattleGame game)
        {
            // Music starts at call time, before the returned observable is subscribed, so it plays
            // even if the caller never subscribes.
            PlayMusic();
            return baseNavigator.Navigate<UnityBattleModeView>(UnityBattleModeView.GetBundleForResumeGame(game));
        }

        public virtual IObservable<Unit> NavigateToLobby()
        {
            PlayMusic();
            return baseNavigator.Navigate<UnityBattleModeView>(UnityBattleModeView.GetBundleForLobby());
        }

        public virtual void NavigateToQuestion(BattleGame game, BattleProgress battleProgress, Category category)
        {
            // The presenter is set up through a callback with the game, progress and category, not
            // through a bundle.
            baseNavigator.Navigate<QuestionPresenter>(presenter =>
            {
                presenter.Present(game, battleProgress, category);
            }).Subscribe();
        }

        private void PlayMusic()
        {
            musicPlayer.PlayTowerDuelMusic();
        }

        public virtual void NavigateToEndOfBattleModal(BattleGame battleGame)
        {
            // The observable is subscribed here and dropped, so callers cannot react when the
            // modal opens.
            baseNavigator.NavigatePopUp<UnityEndOfBattleModal>(UnityEndOfBattleModal.GetBundle(battleGame)).Subscribe();
        }

        public virtual IObservable<Unit> NavigateToRulesModal(Action onClose)
        {
            return baseNavigator.NavigatePopUp<UnityBattleRulesModal>(UnityBattleRulesModal.GetBundle(onClose));
        }

        /// <summary>
        /// Unlike the other navigation methods, this one is not virtual.
        /// </summary>
        public IObservable<Unit> ShowCategoryModal(BattleGame battle, Category category)
        {
            return baseNavigator.NavigatePopUp<UnityBattleCategoryModal>(UnityBattleCategoryModal.GetBundle(battle, category));
        }
    }
}
