/*
 * Creates the crowns counter presenter for a view by building an unlimited presenter from the
 * progress and next-level actions and passing it to a limited presenter along with the crown limit
 * policy.
 */
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Infrastructure;

namespace Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter
{
	public class CrownsCounterPresenterFactory
	{
		private readonly RetrieveUserProgress retrieveUserProgress;
		private readonly CrownLimitPolicy crownsLimitPolicy;
		private readonly RetrieveNextLevel retrieveNextLevel;

		protected CrownsCounterPresenterFactory() { }

		public CrownsCounterPresenterFactory(RetrieveUserProgress retrieveUserProgress, CrownLimitPolicy crownsLimitPolicy, RetrieveNextLevel retrieveNextLevel)
		{
			this.retrieveUserProgress = retrieveUserProgress;
			this.crownsLimitPolicy = crownsLimitPolicy;
			this.retrieveNextLevel = retrieveNextLevel;
		}

		public virtual CrownsCounterPresenter Create(CrownsCounterView view)
		{
			// The unlimited presenter is not returned directly; only the limited presenter that
			// receives it is.
			var unlimitedCrownsCounterPresenter =
				new UnlimitedCrownsCounterPresenter(view, retrieveUserProgress, retrieveNextLevel);
			return new LimitedCrownsCounterPresenter(unlimitedCrownsCounterPresenter, crownsLimitPolicy);
		}
	}
}
