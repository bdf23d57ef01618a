/*
 * Creates a MyClanPresenter with the clan analytics subject and the clan subject, the latter
 * passed as its event stream.
 */
using static Almenix.Infrastructure.Factories.ClanProvider;

namespace Almenix.Presentation.Clans.MyClan
{
    public static class MyClanPresenterProvider
    {
        public static MyClanPresenter ProvidePresenter()
        {
            return new MyClanPresenter(ProvideClanAnalyticsEventSubject(), ProvideClanSubject());
        }
    }
}
