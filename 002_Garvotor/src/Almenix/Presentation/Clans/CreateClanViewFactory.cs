/*
 * Builds a CreateClanPresenter for a given view and takes every other dependency from
 * ClanProvider. The arguments are positional and must follow the constructor's parameter order, so
 * adding, removing or reordering a dependency means changing the constructor and this call
 * together. A mismatch between two parameters of the same type would compile but wire the wrong
 * object.
 */
using Almenix.Infrastructure.Factories;

namespace Almenix.Presentation.Clans {
    public static class CreateClanViewFactory {
        public static CreateClanPresenter ProvideCreateClanPresenter(CreateClanView view) {
            return new CreateClanPresenter(view,
                                           ClanProvider.ProvideCreateClan(),
                                           ClanProvider.ProvideGetClanById(),
                                           ClanProvider.ProvideCountryService(),
                                           ClanProvider.ProvideNavigator(),
                                           ClanProvider.ProvideEmblemService(),
                                           ClanProvider.ProvideI18nTexts(),
                                           ClanProvider.ProvideIsConnected(),
                                           ClanProvider.ProvideGetLocation(),
                                           ClanProvider.ProvideClanAnalyticsEventSubject(), 
                                           ClanProvider.ProvideUpdateClan(),
                                           ClanProvider.ProvideSaveUserClan());
        }
    }
}
