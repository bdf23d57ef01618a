/*
 * Builds an InfoClanPresenter from the given view and source string, with every other dependency
 * taken from ClanProvider. Each call also creates a new NativeClipboard.
 */
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Utils;
using static Almenix.Infrastructure.Factories.ClanProvider;

namespace Almenix.Presentation.Clans.InfoClan {
    public static class InfoClanPresenterProvider {
        public static InfoClanPresenter ProvideMyClanPresenter (InfoClanView view, string source) {
            // Arguments are positional, so their order must match the InfoClanPresenter
            // constructor.
            return new InfoClanPresenter (view, ProvideI18nTexts (), ProvideCountryService (), ProvideEmblemService (),
                ProvideNavigator (), new NativeClipboard (),
                ProvideLeaveClan (), ProvideGetClanById (), ProvideClanSubject (), source,
                ProvideClanAnalyticsEventSubject (), ProvideFeatureToggle (), ProvideInviteUserSubject (),
                ProvideDispatchOpenProfileNotification (), ProvideMemberContextMenuItems ()
            );
        }
    }
}
