/*
 * Carries what a classic question screen needs to start, namely the question group, game id, step
 * type and language. Apply passes the whole bundle to the view's PrepareShowQuestion, which raises
 * the view's OnShow event with these four values in the same order.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery
{
	public class ClassicQuestionBundle : ViewBundle<UnityClassicQuestionView>
	{
		public readonly QuestionGroup questionGroup;
		public readonly long gameId;
		public readonly string stepType;
		public readonly string language;

		public ClassicQuestionBundle(QuestionGroup questionGroup, long gameId, string stepType, string language)
		{
			this.questionGroup = questionGroup;
			this.gameId = gameId;
			this.stepType = stepType;
			this.language = language;
		}

		/// <summary>
		/// Called by UnityClassicQuestionView.Show after the view has been activated.
		/// </summary>
		public void Apply(UnityClassicQuestionView view)
		{
			view.PrepareShowQuestion(this);
		}
	}
}
