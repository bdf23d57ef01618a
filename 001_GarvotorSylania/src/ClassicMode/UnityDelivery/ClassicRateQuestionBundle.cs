/*
 * Carries a question, game id, step type and correctness flag so that a classic question view can
 * resume at its rating step. Apply passes the bundle to PrepareToResumeRate, which raises
 * OnRateResumed with these values.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery
{
	public class ClassicRateQuestionBundle : ViewBundle<UnityClassicQuestionView>
	{
		public readonly Question question;
		public readonly long gameId;
		public readonly string stepType;
		public readonly bool isCorrect;

		public ClassicRateQuestionBundle(Question question, long gameId, string stepType, bool isCorrect)
		{
			this.question = question;
			this.gameId = gameId;
			this.stepType = stepType;
			this.isCorrect = isCorrect;
		}

		/// <summary>
		/// Called by the view's Show, so resuming the rating uses the same show path as opening a
		/// new question.
		/// </summary>
		public void Apply(UnityClassicQuestionView view)
		{
			view.PrepareToResumeRate(this);
		}
	}
}
