/*
 * Routes classic-mode screens and pop-ups through the shared Navigator: question screens, home,
 * end of game, character selection, character won, resign turn, match invitation and crown limit.
 * Each method builds a bundle or a presenter callback. It then subscribes to the navigation
 * observable without handlers, so nothing waits for it to finish. Only NavigateToCharacterWonModal
 * returns something to the caller.
 */
using UniRx;
using System;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.UnityDelivery;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.VideoReward.Core.Presentation;
using Garvotor.Sylania.Home.Presentation;

namespace Garvotor.Sylania.ClassicMode.Presentation.Navigation{

	public class ClassicModeNavigator {

		protected ClassicModeNavigator(){}

		private readonly Navigator navigator;
		private readonly ClassicModeFeatureChecker featureChecker;

		public ClassicModeNavigator(Navigator navigator, ClassicModeFeatureChecker featureChecker) {
			this.navigator = navigator;
			this.featureChecker = featureChecker;
		}

		public virtual void OnCategoryModalClick(QuestionGroup questionGroup,
			long gameId, String stepType, string language){
			GoToQuestion(questionGroup, gameId, stepType, language);
		}

		public virtual void OnPlayForCharacter(long gameId, QuestionGroup questionGroup, string language){
			// Playing for a character always uses the "CROWN" step type; category modal clicks
			// pass their own.
			GoToQuestion(questionGroup, gameId, "CROWN", language);
		}

		public virtual void OnExit(){
			navigator.Navigate<HomePresenter>(presenter => {
				presenter.Present();
			}).Subscribe();
		}

		/// <summary>
		/// The feature check picks between the bundle-driven Unity question view and the older
		/// presenter; both receive the same four values.
		/// </summary>
		private void GoToQuestion(QuestionGroup questionGroup, long gameId, string stepType, string language){
			if (featureChecker.IsNewQuestionScreenEnabled()){
				var bundle = new ClassicQuestionBundle(questionGroup, gameId, stepType, language);
				navigator.Navigate<UnityClassicQuestionView>(bundle)
					.Subscribe();
			}else{
				navigator.Navigate<OldQuestionPresenter>(
					presenter => {presenter.PresentDefaultQuestion (questionGroup, gameId, stepType, language);}).Subscribe();
			}
		}

		public void NavigateToEndOfGamePopup(EndOfGameBundle bundle){
			navigator.NavigatePopUp<UnityEndOfGameModal>(bundle).Subscribe();
		}

		public virtual void NavigateToCharacterSelectionPopup(CharacterSelectionBundle bundle) {
			navigator.NavigatePopUp<UnityCharacterSelectionModal>(bundle).Subscribe();
		}

		/// <summary>
		/// The subject goes into the bundle so the modal can push the player's choice. The caller
		/// gets the subject at once and receives only what the modal emits.
		/// </summary>
		public virtual IObservable<VideoRewardChoice> NavigateToCharacterWonModal(Category category) {
			Subject<VideoRewardChoice> subject = new Subject<VideoRewardChoice>();
			var viewBundle = new CharacterWonBundle(category, subject);
			navigator.NavigatePopUp<CharacterWonModal>(viewBundle).Subscribe();
			return subject;
		}

		/// <summary>
		/// Both actions are handed to the modal bundle, which decides when to call them.
		/// </summary>
		public void NavigateToResignTurnModal(Action resignTurn, Action cancelResignTurn){
			ResignTurnViewBundle bundle = ResignTurnModal.GetBundle(resignTurn, cancelResignTurn);
			navigator.NavigatePopUp<ResignTurnModal>(bundle).Subscribe();
		}

		public void NavigateToMatchInvitationPopup(long gameId, String inviterUsername,
			Action onAccept, Action onReject){
			MatchInvitationModalViewBundle bundle = MatchInvitationModal.GetBundle(gameId, inviterUsername, onAccept, onReject);
			navigator.NavigatePopUp<MatchInvitationModal>(bundle).Subscribe();
		}

		public void NavigateToLimitedReachedPopup(Action onOk){
			var viewBundle = UnityCrownLimitReachedModal.GetBundle(onOk);
			navigator.NavigatePopUp<UnityCrownLimitReachedModal>(viewBundle).Subscribe();
		}
	}
}
