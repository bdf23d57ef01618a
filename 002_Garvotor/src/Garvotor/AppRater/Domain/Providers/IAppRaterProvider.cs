/*
 * App rating prompt provider: configure it with an app id and an attempts count, then show it with
 * data.
 */
using Garvotor.AppRater.Configuration;

namespace Garvotor.AppRater.Domain.Providers
{
	public interface IAppRaterProvider
	{
		void Configure(string appId, int attemptsToShow);
		void ShowWith(AppRaterData data);
	}
}
