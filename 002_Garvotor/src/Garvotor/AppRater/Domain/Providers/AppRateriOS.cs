/*
 * Implements IAppRaterProvider with empty methods, so configuring and showing do nothing.
 */
using Garvotor.AppRater.Configuration;

namespace Garvotor.AppRater.Domain.Providers
{
    public class AppRateriOS : IAppRaterProvider
    {
        public void Configure(string appId, int attemptsToShow)
        {

        }

        public void ShowWith(AppRaterData data)
        {

        }
    }
}
