/*
 * Turns board events into navigation. Category selection and playing for a character both open the
 * question screen through PresentDefaultQuestion, and exit opens the home screen.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Presentation.Navigation
{
    public class BoardNavigator
    {
        private readonly Navigator navigator;

        protected BoardNavigator(){}
        
        public BoardNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        /// <summary>
        /// Forwards the step type from the modal unchanged.
        /// </summary>
        public virtual void OnCategoryModalClick(QuestionGroup questionGroup, long gameId, string stepType)
        {
            GoToQuestion(questionGroup, gameId, stepType);
        }

        public virtual void OnPlayForCharacter(long gameId, QuestionGroup questionGroup)
        {
            // Playing for a character always uses the step type "CROWN".
            GoToQuestion(questionGroup, gameId, "CROWN");
        }

        public virtual void OnExit()
        {
            // The observable from Navigate is subscribed with no handlers, so its result is not
            // observed here.
            navigator.Navigate<HomePresenter>(presenter => { presenter.Present(); }).Subscribe();
        }
        
        private void GoToQuestion(QuestionGroup questionGroup, long gameId, string stepType)
        {
            navigator.Navigate<QuestionPresenter>(presenter =>
            {
                presenter.PresentDefaultQuestion(questionGroup, gameId, stepType);  
            }).Subscribe();
        }
    }
}
