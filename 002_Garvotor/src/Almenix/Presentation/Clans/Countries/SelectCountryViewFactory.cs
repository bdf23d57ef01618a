/*
 * Builds the country picker presenter for a view, taking the country service and localized texts
 * from ClanProvider.
 */
using Almenix.Infrastructure.Factories;

namespace Almenix.Presentation.Clans.Countries {
    public static class SelectCountryViewFactory {

        public static SelectCountryPresenter ProvidePresenter(SelectCountryView view)
        {
            return new SelectCountryPresenter(view, ClanProvider.ProvideCountryService(), ClanProvider.ProvideI18nTexts());
        }
    }
}
