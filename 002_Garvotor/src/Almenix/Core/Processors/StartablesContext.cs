using Almenix.Core.Domain.FeatureToggles;
using UniRx;

namespace Almenix.Core.Processors
{
	/// <summary>
	/// Keeps the subscriptions of every started processor so they can all be disposed together.
	/// </summary>
	public class StartablesContext
	{
		private readonly FeatureToggle featureToggle;
		private CompositeDisposable disposables = new CompositeDisposable();

		public StartablesContext(FeatureToggle featureToggle)
		{
			this.featureToggle = featureToggle;
		}

		public void Start(Startable startable)
		{
			disposables.Add(startable.Start());
		}

		public void Start(params Startable[] startables)
		{
			foreach (var startable in startables)
			{
				disposables.Add(startable.Start());
			}
		}

		public void Start(Startable startable, string toggle)
		{
			// The startable is started only when the toggle is on.
			featureToggle.Do(toggle, () => Start(startable));
		}

		public void Dispose()
		{
			if (!disposables.IsDisposed)
			{
				disposables.Dispose();
			}

			// A fresh container lets the context be started again after disposal.
			disposables = new CompositeDisposable();
		}
	}
}
