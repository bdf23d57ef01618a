/*
 * Shows a scrollable country picker that reuses a fixed pool of row controllers. OnCreate builds
 * the presenter, takes the pool from RecyclerViewScroll and reads the preselected country id from
 * the bundle. Start asks the presenter to load countries, and the presenter calls back into
 * AddCountries. Scrolling raises cycle events that rebind a row at one end of the pool and move it
 * to the other end. The first tapped row pushes its country through the subject returned by
 * GetObservable, then the subject is completed and the popup hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Domain.Countries;
using Almenix.Presentation.Navigations;
using Almenix.Presentation.Services;
using Almenix.Utils;
using Commons.UI;
using Functional.Maybe;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.Countries {
    public class SelectCountryPopupController : ScreenLifeCycle, SelectCountryView {
        public RecyclerViewScroll RecyclerViewScroll;
        public Button ButtonClose;
        private SelectCountryPresenter presenter;
        private Maybe<string> selectedLocationId;
        private readonly Subject<Country> subject = new Subject<Country>();
        private readonly CompositeDisposable disposable = new CompositeDisposable();
        private List<CountryItemController> countryItems = new List<CountryItemController>();
        private IList<Country> countries = new List<Country>();

        public override void OnCreate(Bundle bundle) {
            presenter = SelectCountryViewFactory.ProvidePresenter(this);
            countryItems = RecyclerViewScroll.Configure<CountryItemController>();
            // The bundle is expected to come from GetBundle, which stores the id without a key.
            selectedLocationId = bundle.Get<string>();
        }

        private void Start() {
            presenter.OnStart();
            RecyclerViewScroll.OnCycleNext += CycleNext;
            RecyclerViewScroll.OnCyclePrevious += CyclePrev;
            disposable.Add(ButtonClose.OnPointerClickAsObservable().Subscribe(_ => { OnCloseButtonPressed(); }));
        }

        private void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                OnCloseButtonPressed();
            }
        }

        private void OnCloseButtonPressed() {
            Destroy(gameObject);
        }

        public IObservable<Country> GetObservable() {
            return subject;
        }

        public static Bundle GetBundle(string selectedCountryId) {
            var bundle = new Bundle();
            bundle.Set(selectedCountryId);
            return bundle;
        }

        public override void OnPause() {
        }

        public override void OnResume(string referral) {
        }

        private void OnDestroy() {
            disposable.Dispose();
        }

        /// <summary>
        /// The first row has scrolled out of view, so it is rebound and moved to the end. With rows
        /// [A,B,C] and index 3, A shows countries[3] and the pool becomes [B,C,A].
        /// </summary>
        private void CycleNext(int index) {
            var recyclerView = countryItems.First();
            BindViewItem(recyclerView, index);
            countryItems.Remove(recyclerView);
            countryItems.Insert(countryItems.Count, recyclerView);
        }

        /// <summary>
        /// Mirror of CycleNext: the last row is rebound to the earlier index and moved to the
        /// front.
        /// </summary>
        private void CyclePrev(int index) {
            var recyclerView = countryItems.Last();
            BindViewItem(recyclerView, index);
            countryItems.Remove(recyclerView);
            countryItems.Insert(0, recyclerView);
        }

        private void BindViewItem(CountryItemController recyclerViewItem, int index) {
            // Rows past the end of the data are hidden. With 2 countries and 5 pooled rows, rows 2
            // to 4 are deactivated.
            if (!(index < countries.Count)) {
                recyclerViewItem.gameObject.SetActive(false);
                return;
            }

            // The toggle is on when the country's id equals the id passed in through the bundle.
            recyclerViewItem.Button.isOn = selectedLocationId.OrElseDefault().Equals(countries[index].Id);
            recyclerViewItem.gameObject.SetActive(true);
            recyclerViewItem.Bind(countries[index], index);
        }

        public void AddCountries(IList<Country> countryList) {
            countries = countryList;
            RecyclerViewScroll.gameObject.SetActive(true);
            RecyclerViewScroll.SetScrollSize(countries.Count);
            // Binds each pooled row to its starting index and attaches its click handler once.
            // Later cycles only rebind, and the handler reads the row's current Index.
            for (int i = 0; i < countryItems.Count; i++) {
                BindViewItem(countryItems[i], i);
                countryItems[i].SetOnClickAction(index => {
                    // After the first pick the subject is completed and disposed, so a subscriber
                    // receives at most one country. The popup is deactivated here, not destroyed.
                    subject.OnNext(countries[index]);
                    subject.OnCompleted();
                    subject.Dispose();
                    gameObject.SetActive(false);
                });
            }
        }
    }
}
