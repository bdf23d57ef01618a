using Almenix.Core.Domain.FeatureToggles;
using UniRx;

namespace Almenix.Core.Processors
{
	/// <summary>
	/// Starts processors, those behind a feature toggle only while it is on. Startable.Start returns
	/// nothing in this version, so no subscription is kept for Dispose.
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
			startable.Start();
		}

		public void Start(params Startable[] startables)
		{
			foreach (var startable in startables)
			{
				startable.Start();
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
