/*
 * Overlay for picking a country. On load it builds a presenter, which supplies the list through
 * AddCountries. The current country and the selection callback are injected beforehand through
 * SetCountry and SetOnSelectCountry. Choosing a row stores the country, reports it through the
 * callback and dismisses the overlay; a click on the background also dismisses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Domain.Countries;
using UnityEngine;
using UnityEngine.UI;
using Commons.UI;
using UniRx;
using UniRx.Triggers;
using ViewNavigator.Infrastructure.Behaviours;

namespace Almenix.Presentation.Clans.Countries
{
    public class SelectCountryController : UnityView, SelectCountryView
    {
        public Image Back;
        public RecyclerViewScroll RecyclerViewScroll;

        private SelectCountryPresenter presenter;
        private List<Country> countries = new List<Country>();

        private Country _country;
        private Action<Country> _onSelect;

        protected override void DidLoad()
        {
            presenter = SelectCountryProvider.ProvidePresenter(this);
            presenter.OnStart();
        }

        protected override void DidAppear()
        {
            // The background click subscription is tied to the view's lifecycle.
            RegisterLifeCycleSubscriptions(CloseOnBackgroundClick());
        }

        private IDisposable CloseOnBackgroundClick()
        {
            return Back.OnPointerClickAsObservable().Subscribe(_ => DismissOverlay());
        }

        public void AddCountries(IList<Country> countryList)
        {
            // The list is copied, so later changes to the caller's list do not shift rows that are
            // already bound.
            countries = countryList.ToList();
            RecyclerViewScroll.Configure<CountryRecyclerViewItem>(countries.Count, (tile, tileIndex, modelIndex) =>
            {
                var country = countries[modelIndex];
                // A row's toggle is on only when its country equals the one set through
                // SetCountry.
                tile.Bind(country,tileIndex, _country.Equals(country));
            },
            (tile, tileIndex, modelIndex) =>
            {
                _country = countries[modelIndex];
                // _onSelect must be set before any row is chosen, since it is invoked without a
                // check.
                _onSelect(_country);
                DismissOverlay();
            });
        }

        public void SetCountry(Country country)
        {
            _country = country;
        }

        public void SetOnSelectCountry(Action<Country> onSelect)
        {
            _onSelect = onSelect;
        }
    }
}
