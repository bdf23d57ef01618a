/*
 * Forwards given AppRaterData to the IAppRaterProvider it was created with. AppRater builds one in
 * its constructor and routes every show through it.
 */
using Garvotor.AppRater.Configuration;
using Garvotor.AppRater.Domain.Providers;

namespace Garvotor.AppRater.Domain.Actions
{
    public class ShowAppRater
    {
        private readonly IAppRaterProvider _appRaterProvider;

        private ShowAppRater(IAppRaterProvider appRaterProvider)
        {
            _appRaterProvider = appRaterProvider;
        }

        public static ShowAppRater CreateWith(IAppRaterProvider appRaterProvider)
        {
            return new ShowAppRater(appRaterProvider);
        }

        public void With(AppRaterData appRaterData)
        {
            _appRaterProvider.ShowWith(appRaterData);
        }
    }
}
