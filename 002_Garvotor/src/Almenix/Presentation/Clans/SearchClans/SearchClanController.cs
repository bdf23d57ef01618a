/*
 * Drives the clan search screen by forwarding button taps and native keyboard input to
 * SearchClanPresenter and rendering the list it returns through a recycled scroll. OnCreate
 * prepares the tile pool, hides the scroll, wires tile clicks and the scroll's cycle events, then
 * builds the presenter through SearchClanViewFactory and only afterwards registers the input
 * subscriptions. Results arrive through ShowSearchResult or ShowEmptySearchResult.
 * HasSearchResults reports back whether a list is on screen. OnDestroy releases the input
 * subscriptions before telling the presenter to release its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.Navigations;
using Commons.UI;
using Functional.Maybe;
using NativeInput.Core;
using NativeInput.Core.Events;
using NativeInput.Core.InputFields;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.SearchClans
{
    public class SearchClanController : ScreenLifeCycle, SearchClanView
    {
        /// <summary>
        /// Quiet period for the search button: a search runs only after taps have stopped for this
        /// long.
        /// </summary>
        private const int SearchThrottleInMilliseconds = 1000;

        public Button NavigateToCreateClanScreenButton;
        public Button SearchClanButton;

        private SearchClanPresenter presenter;
        private CompositeDisposable disposables = new CompositeDisposable();

        public NativeInputField ConditionSearch;
        public Text EmptyResulText;
        public RecyclerViewScroll RecyclerViewScroll;
        /// <summary>
        /// Tile pool whose order CycleNext and CyclePrev rotate to follow the scroll.
        /// </summary>
        private List<ClanRecyclerViewItem> tiles = new List<ClanRecyclerViewItem>();

        /// <summary>
        /// Rows currently shown, header included; BindViewItem and the tile click handler both
        /// index into it.
        /// </summary>
        private IList<global::Clans.Items.IClanViewModel> modelList = new List<global::Clans.Items.IClanViewModel>();
        private float VIEWPORT_BOTTOM_OFFSET;

        /// <summary>
        /// Bundle carrying only the referral, for navigating to this screen.
        /// </summary>
        public static Bundle GetBundle(string referral)
        {
            var bundle = new Bundle();
            bundle.SetReferral(referral);
            return bundle;
        }

        public override void OnPause()
        {
            presenter.OnPause();
        }

        public override void OnResume(string referral)
        {
            presenter.OnResume(referral);

        }
        private void RegisterSubscriptions()
        {
            // This replaces the collection created at field initialisation, so the one OnDestroy
            // disposes holds these four subscriptions. Because the search button is throttled, a
            // burst of taps yields one search using the field text at the moment it fires.
            disposables = new CompositeDisposable
            {
                NavigateToCreateClanScreenButton
                    .OnClickAsObservable()
                    .Subscribe(_ => { presenter.OnNavigateToCreateClanScreenButton(); }),
                SearchClanButton
                    .OnClickAsObservable()
                    .Throttle(TimeSpan.FromMilliseconds(SearchThrottleInMilliseconds))
                    .Subscribe(_ => { presenter.OnSearchClanButtonPressed(ConditionSearch.text); }),

                ConditionSearch.GetObservable()
                    .Where(e => e.IsOpenKeyboard())
                    .SelectMany(e => e.EventsObservable)
                    .Where(nativeInputEvent => nativeInputEvent.IsNewInput())
                    .Subscribe(nativeInputEvent =>
                    {
                        // A submitted keyboard entry is searched for, copied into the field and
                        // the keyboard is closed.
                        presenter.OnSearchClanButtonPressed(nativeInputEvent.Text);
                        ConditionSearch.text = nativeInputEvent.Text;
                        ConditionSearch.CloseKeyboard();
                    }),

                ConditionSearch.GetObservable()
                    .Where(e => e.IsOpenKeyboard())
                    .SelectMany(e => e.EventsObservable)
                    .Where(nativeInputEvent =>
                        nativeInputEvent.IsTextChanged() && string.IsNullOrEmpty(nativeInputEvent.Text))
                    .Subscribe(nativeInputEvent =>
                    {
                        // Clearing the field while the keyboard is open searches with the empty
                        // text, which the presenter turns into the featured clans search.
                        presenter.OnSearchClanButtonPressed(nativeInputEvent.Text);
                    })
            };
        }

        public override void OnCreate(Bundle bundle)
        {
            tiles = RecyclerViewScroll.Configure<ClanRecyclerViewItem>();
            // The scroll stays hidden until a first result arrives, so HasSearchResults is false
            // at startup.
            HideRecyclerViewScroll();
            SetViewportBottomOffset();

            tiles.ForEach(item =>
            {
                item.SetOnClick((position) =>
                {
                    // Only rows holding a ClanItemViewModel are forwarded; the header row
                    // added by the presenter at index 0 is a different model type.
                    if (modelList[position] is ClanItemViewModel)
                    {
                        presenter.OnClanItemClick((ClanItemViewModel) modelList[position], position);
                    }
                });
                // Tiles stay hidden until a result binds them.
                item.gameObject.SetActive(false);
            });

            // The cycle handlers rebind tiles as they leave one end of the viewport and come back
            // at the other.
            RecyclerViewScroll.OnCycleNext += CycleNext;
            RecyclerViewScroll.OnCyclePrevious += CyclePrev;

            // The presenter must exist before RegisterSubscriptions, since every subscription
            // callback calls into it; presenter.OnCreate starts the featured clans search right
            // away.
            presenter = SearchClanViewFactory.ProvideSearchClanPresenter(this);
            presenter.OnCreate();
            RegisterSubscriptions();
        }

        private void SetViewportBottomOffset()
        {
            var viewport = RecyclerViewScroll.RecyclerScroll.viewport.GetComponent<RectTransform>();
            // Only the bottom inset of the viewport is set; the horizontal offset is kept.
            viewport.offsetMin = new Vector2(viewport.offsetMin.x, VIEWPORT_BOTTOM_OFFSET);
        }

        public void ShowSearchResult(IList<global::Clans.Items.IClanViewModel> clanModelList)
        {
            EmptyResulText.gameObject.SetActive(false);
            RecyclerViewScroll.gameObject.SetActive(true);

            // Example: a header plus 3 clans gives 4 rows, so the scroll size is 4, tiles 0 to 3
            // are shown and any further tiles are hidden by BindViewItem.
            modelList = clanModelList;

            RecyclerViewScroll.SetScrollSize(modelList.Count);

            for (var i = 0; i < tiles.Count; i++)
            {
                BindViewItem(tiles[i], i);
            }

            RecyclerViewScroll.ResetScrollPosition();
        }

        public void ShowEmptySearchResult()
        {
            EmptyResulText.gameObject.SetActive(true);

            // Hiding the scroll also makes HasSearchResults false, which lets the presenter's
            // reconnect search run again.
            HideRecyclerViewScroll();
        }

        private void HideRecyclerViewScroll()
        {
            RecyclerViewScroll.gameObject.SetActive(false);
        }

        /// <summary>
        /// Forward scroll: the first pooled tile is rebound to the new index and moved to the end.
        /// </summary>
        private void CycleNext(int index)
        {
            var tile = tiles.First();
            BindViewItem(tile, index);
            tiles.Remove(tile);
            tiles.Insert(tiles.Count, tile);
        }

        /// <summary>
        /// Backward scroll: the last pooled tile is rebound and moved to the front.
        /// </summary>
        private void CyclePrev(int index)
        {
            var tile = tiles.Last();
            BindViewItem(tile, index);
            tiles.Remove(tile);
            tiles.Insert(0, tile);
        }

        private void BindViewItem(ClanRecyclerViewItem viewItem, int index)
        {
            if (index >= modelList.Count)
            {
                viewItem.gameObject.SetActive(false);
            }
            else
            {
                viewItem.gameObject.SetActive(true);
                viewItem.Bind(modelList[index], index);
            }
        }

        public bool HasSearchResults()
        {
            // The scroll's visibility stands for the result state; the presenter reads it when the
            // connection comes back.
            return RecyclerViewScroll.gameObject.activeSelf;
        }

        private void OnDestroy()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }

            // Input subscriptions are released first so no callback reaches the presenter after
            // its own teardown.
            presenter.OnDestroy();
        }
    }
}
