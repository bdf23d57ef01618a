/*
 * Builds a real Navigator over a ModuleLoader with the spinner view from resources, a new canvas,
 * and a prefab mapper that names screens "Screens/" plus the type name. Two plain presenters
 * record Present and Hide and are registered as the hideables the navigator hides when it moves;
 * RulesView is a MonoBehaviour screen the navigator makes from its prefab when shown through a
 * bundle. Each Navigate is subscribed and asserted in the same call, with no frames run.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// Moving between the shell's screens as the start wires it: a navigator over the module loader, the canvas and
    /// the presenters the start made. Going to a screen hides the others; a popup goes over them; a screen shown by
    /// bundle is made once from its prefab under the canvas and is hidden like the rest afterwards.
    /// </summary>
    public class NavigationTests
    {
        private readonly Transform canvas;
        private readonly Navigator navigator;
        /// <summary>
        /// Initialised per test instance, so Shown and Hides start fresh in every test.
        /// </summary>
        private readonly ScreenPresenter home = new HomeScreen();
        private readonly ScreenPresenter games = new GamesScreen();

        public NavigationTests()
        {
            FrameLoop.Reset();
            canvas = new GameObject("Canvas", typeof(Canvas)).transform;
            var spinner = UnityEngine.Object.Instantiate(
                Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas);
            navigator = new Navigator(new ModuleLoader(spinner), canvas, new Prefabs());
            // Only these two presenters are registered here; the RulesView made later is hidden
            // all the same, as the third test checks.
            navigator.HideableContext = new ConstructionHideableContext(new List<Hideable> { home, games });
        }

        [Fact]
        public void GoingToAScreenHidesTheOthersAndPresentsIt()
        {
            navigator.Navigate<GamesScreen>(presenter => presenter.Present()).Subscribe();

            Assert.True(games.Shown);
            // Home was hidden exactly once, and games is shown after its Present ran.
            Assert.Equal(1, home.Hides);

            navigator.Navigate<HomeScreen>(presenter => presenter.Present()).Subscribe();

            Assert.True(home.Shown);
            Assert.False(games.Shown);
        }

        [Fact]
        public void APopUpGoesOverTheCurrentScreen()
        {
            navigator.Navigate<HomeScreen>(presenter => presenter.Present()).Subscribe();
            navigator.NavigatePopUp<GamesScreen>(presenter => presenter.Present()).Subscribe();

            Assert.True(home.Shown);
            // Unlike Navigate, the popup leaves home shown beneath it.
            Assert.True(games.Shown);
        }

        [Fact]
        public void AScreenShownByBundleIsMadeOnceUnderTheCanvasAndHiddenByTheNextScreen()
        {
            navigator.Navigate(new RulesBundle("first")).Subscribe();
            navigator.Navigate(new RulesBundle("second")).Subscribe();

            var rules = canvas.GetComponentsInChildren<RulesView>(true);
            // The second bundle reused the view made for the first: one RulesView under the
            // canvas, with the latest bundle's text. Passing true finds inactive views as well, so
            // a second hidden copy would still be counted.
            Assert.Single(rules);
            Assert.Equal("second", rules[0].Text);
            Assert.True(rules[0].gameObject.activeSelf);

            navigator.Navigate<HomeScreen>(presenter => presenter.Present()).Subscribe();

            // The next Navigate deactivates the bundle-made view even though no hideable was
            // registered for it.
            Assert.False(rules[0].gameObject.activeSelf);
            Assert.True(home.Shown);
        }

        public abstract class ScreenPresenter : Hideable
        {
            public bool Shown;
            public int Hides;

            public void Present()
            {
                Shown = true;
            }

            public void Hide()
            {
                Shown = false;
                Hides++;
            }

            /// <summary>
            /// Returns the concrete subclass type, so HomeScreen and GamesScreen report different
            /// types.
            /// </summary>
            public Type GetViewType()
            {
                return GetType();
            }
        }

        public class HomeScreen : ScreenPresenter
        {
        }

        public class GamesScreen : ScreenPresenter
        {
        }

        public class RulesView : MonoBehaviour, Showable<RulesView>, Hideable
        {
            public string Text;

            /// <summary>
            /// Activates the view before applying the bundle, then completes at once with a single
            /// Unit.
            /// </summary>
            public UniRx.IObservable<Unit> Show(ViewBundle<RulesView> viewBundle)
            {
                gameObject.SetActive(true);
                viewBundle.Apply(this);
                return Observable.ReturnUnit();
            }

            public void Hide()
            {
                gameObject.SetActive(false);
            }

            public Type GetViewType()
            {
                return typeof(RulesView);
            }
        }

        private class RulesBundle : ViewBundle<RulesView>
        {
            private readonly string text;

            public RulesBundle(string text)
            {
                this.text = text;
            }

            public void Apply(RulesView view)
            {
                view.Text = text;
            }
        }

        private class Prefabs : IPrefabsMapper
        {
            public string GetName<T>() where T : class
            {
                // For RulesView this gives "Screens/RulesView", the name the navigator is handed
                // for that screen's prefab.
                return "Screens/" + typeof(T).Name;
            }

            /// <summary>
            /// Empty: names come from GetName alone, so registrations have no effect.
            /// </summary>
            public void RegisterPrefabs(Map<Type, string> values)
            {
            }
        }
    }
}
