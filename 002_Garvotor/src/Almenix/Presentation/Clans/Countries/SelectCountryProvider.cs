/*
 * Factories for the country picker. One wires a presenter to the country service and translated
 * texts. The other loads the picker prefab from Resources, instantiates it and injects the current
 * country and the selection callback.
 */
using System;
using Almenix.Core.Domain.Countries;
using ViewNavigator.Infrastructure.Behaviours;
using Almenix.Infrastructure.Factories;
using UnityEngine;

namespace Almenix.Presentation.Clans.Countries
{
    public static class SelectCountryProvider
    {
        public static SelectCountryPresenter ProvidePresenter(SelectCountryView view)
        {
            var countryService = ClanProvider.ProvideCountryService();
            var i18nTexts = ClanProvider.ProvideI18nTexts();
            return new SelectCountryPresenter(view, countryService, i18nTexts);
        }

        public static UnityView ProvideView(Country selected, Action<Country> onSelect)
        {
            var prefabPath =  ClanProvider.ProvideClanPrefabProvider().ProvideSelectLocationPrefabPath();
            var prefabView = Resources.Load<GameObject>(prefabPath);
            var instantiate = UnityEngine.Object.Instantiate(prefabView);
            var selectCountryController = instantiate.GetComponent<SelectCountryController>();
            // Both values are set before the view is returned, because the row binder reads the
            // selection and the row handler calls the callback.
            selectCountryController.SetCountry(selected);
            selectCountryController.SetOnSelectCountry(onSelect);
            return selectCountryController;
        }
    }
}
