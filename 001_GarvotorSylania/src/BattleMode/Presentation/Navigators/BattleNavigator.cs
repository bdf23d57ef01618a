/*
 * Routes battle-mode screens and pop-ups through a shared Navigator, picking a bundle or presenter
 * for each destination. Resuming a game or opening the lobby starts the tower duel music before
 * navigating. The question screen is chosen per call by a feature check, between a bundle-based
 * screen and the older presenter. Methods that return an observable leave subscribing to the
 * caller, while the void ones subscribe at once and keep no handle.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.Presentation.Navigators
{
	public class BattleNavigator
	{
		private readonly Navigator baseNavigator;
		private readonly MusicPlayer musicPlayer;
		private readonly BattleFeatureCheckerGateway featureCheckerGateway;

		/// <summary>
		/// Leaves all three dependencies null, so an instance built this way fails on any
		/// non-overridden call that reaches them, including the non-virtual ShowCategoryModal.
		/// </summary>
		protected BattleNavigator() : base()
        {

        }

		public BattleNavigator(Navigator baseNavigator, MusicPlayer musicPlayer, BattleFeatureCheckerGateway featureCheckerGateway)
		{
			this.baseNavigator = baseNavigator;
			this.musicPlayer = musicPlayer;
			this.featureCheckerGateway = featureCheckerGateway;
		}

		public virtual IObservable<Unit> NavigateToResumedGame(BattleGame game)
		{
			// Music is started before the navigation observable is returned, so it plays even if
			// the caller never subscribes.
			PlayMusic();
			return baseNavigator.Navigate(UnityBattleModeView.GetBundleForResumeGame(game));
		}

		public virtual IObservable<Unit> NavigateToLobby()
		{
			PlayMusic();
			return baseNavigator.Navigate(UnityBattleModeView.GetBundleForLobby());
		}

		public virtual void NavigateToQuestion(BattleGame game, BattleProgress battleProgress, Garvotor.Sylania.Shared.Core.Domain.Category category)
        {
            // The flag is read on every call, so a change in the gateway takes effect on the next
            // question.
            if(featureCheckerGateway.IsNewQuestionScreenEnabled())
            {
                baseNavigator.Navigate(new BattleStartAnsweringBundle(game, battleProgress, category)).Subscribe();
            }
            else
            {
                // The older path resolves the presenter by type and hands it the same three
                // arguments through the callback instead of a bundle.
                baseNavigator.Navigate<OldQuestionPresenter>((OldQuestionPresenter presenter) =>
                {
                    presenter.Present(game, battleProgress, category);
                }).Subscribe();
            }
            
		}

		private void PlayMusic()
		{
			musicPlayer.PlayTowerDuelMusic();
		}

		public virtual void NavigateToEndOfBattleModal(BattleGame battleGame)
		{
			baseNavigator.NavigatePopUp(UnityDelivery.EndOfBattle.UnityEndOfBattleModal.GetBundle(battleGame)).Subscribe();
		}

		public virtual IObservable<Unit> NavigateToRulesModal(Action onClose)
		{
			return baseNavigator.NavigatePopUp(UnityBattleRulesModal.GetBundle(onClose));
		}

        public IObservable<Unit> ShowCategoryModal(BattleGame battle, Garvotor.Sylania.Shared.Core.Domain.Category category)
        {
			return baseNavigator.NavigatePopUp(UnityDelivery.BattleCategory.UnityBattleCategoryModal.GetBundle(battle, category));
        }
    }
}
