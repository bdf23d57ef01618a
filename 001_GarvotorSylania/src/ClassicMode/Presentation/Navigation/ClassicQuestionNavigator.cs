/*
 * Decides where to go after a question is answered in classic mode. GameAdvanced is given one
 * handler per outcome. Each handler navigates to the board, to home, or to the games screen with
 * the end-of-game summary. Navigation observables are subscribed without handlers.
 */
using System;
using UnityEngine;
using UniRx;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.GamesScreen.Presentation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Home.Presentation;

namespace Garvotor.Sylania.ClassicMode.Presentation.Navigation{
	
	public class ClassicQuestionNavigator{

		protected ClassicQuestionNavigator(){}

		private readonly Navigator navigator;
		private readonly InterstitialService interstitialService;

		public ClassicQuestionNavigator(Navigator navigator, InterstitialService interstitialService){
			this.navigator = navigator;
			this.interstitialService = interstitialService;
		}

		/// <summary>
		/// Each If call returns the GameAdvanced so the chain can go on. A wrong guess first shows
		/// an interstitial and goes home on each value it emits.
		/// </summary>
		public virtual void OnGameAdvanced(GameAdvanced gameAdvanced) {
			gameAdvanced
				.IfMyselfAdvances(GoToBoardInMyTurn)
				.IfMyselfWonCharacter(GoToBoardWithCharacterWon)
				.IfMyselfWonThirdCharacterInFirstTurn(GoToBoardWithThirdCharacterAlert)
				.IfMyselfGuessedUnsuccessfully(() => 
					interstitialService.Show().Subscribe(_ => GoToHome())
				)
				.IfMyselfWonGame(GoToEndOfGameWinFirstTime);
		}
		
		private void GoToBoardInMyTurn(GameState gameState, Step nextStep) {
			navigator.Navigate<UnityBoardView>(
				UnityBoardView.GetBundleAfterGuessingRight(gameState, nextStep)
			).Subscribe();
		}

		private void GoToBoardWithCharacterWon(GameState gameState, Category character, Step nextStep) {
			navigator.Navigate<UnityBoardView>(
				UnityBoardView.GetBundleAfterWinningACharacter(gameState, nextStep, character)
			).Subscribe();
		}

		private void GoToBoardWithThirdCharacterAlert(GameState gameState, Category category){
			navigator.Navigate<UnityBoardView>(
				UnityBoardView.GetBundleForBoardWithThirdCharacterAlert(gameState, category))
				.Subscribe();
		}

		private void GoToHome(){
			navigator.Navigate<HomePresenter>(presenter => {
				presenter.Present();
			}).Subscribe();
		}

        /// <summary>
        /// Goes to the games screen rather than a pop-up, and hands it the summary through
        /// PresentFirstEndOfGame.
        /// </summary>
        private void GoToEndOfGameWinFirstTime(GameSummary summary){
			navigator.Navigate<GamesPresenter>(presenter => {
				presenter.PresentFirstEndOfGame(summary);
			}).Subscribe();
		}
	}

}
