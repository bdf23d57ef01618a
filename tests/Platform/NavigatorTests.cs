/*
 * Checks the order of lifecycle callbacks a Navigator gives UnityView screens when the root is
 * shown, another screen is pushed, and the user goes back. It uses a Screen subclass that writes
 * each callback into a shared list.
 */
using System.Collections.Generic;
using Package.ViewNavigator.Domain;
using UnityEngine;
using ViewNavigator.Infrastructure.Behaviours;
using Xunit;

namespace Tests.Platform
{
    public class NavigatorTests
    {
        [Fact]
        public void PushedScreenCoversTheRootAndGoingBackUnloadsIt()
        {
            FrameLoop.Reset();
            var steps = new List<string>();
            var home = Screen.Create("Home", steps);
            var shop = Screen.Create("Shop", steps);
            // No frames run between the calls and the asserts, so with animation off each
            // transition has to finish inside its call.
            var navigator = Navigator.WithRootView(home).Animated(false).Build();

            navigator.StartNavigation();
            home.Open(shop);
            shop.Back();

            // Pushing makes Home disappear before Shop loads; going back, Shop disappears and Home
            // appears before Shop unloads, and Home never unloads.
            Assert.Equal(new[] { "Home load", "Home appear", "Home disappear", "Shop load", "Shop appear",
                "Shop disappear", "Home appear", "Shop unload" }, steps);
            Assert.Same(home, navigator.CurrentView);
            // After going back, the popped screen is inactive and no longer has a navigator, while
            // the root is active.
            Assert.True(home.gameObject.activeSelf);
            Assert.False(shop.gameObject.activeSelf);
            Assert.False(shop.HasNavigator());
        }

        /// <summary>
        /// Exposes the protected PushView and GoBack through Open and Back, and records each
        /// lifecycle callback as "name step".
        /// </summary>
        private class Screen : UnityView
        {
            private List<string> steps;

            public static Screen Create(string name, List<string> steps)
            {
                var screen = new GameObject(name, typeof(RectTransform)).AddComponent<Screen>();
                screen.steps = steps;
                return screen;
            }

            public void Open(Screen next)
            {
                PushView(next);
            }

            public void Back()
            {
                GoBack();
            }

            protected override void DidLoad() => steps.Add(name + " load");
            protected override void DidAppear() => steps.Add(name + " appear");
            protected override void WillDisappear() => steps.Add(name + " disappear");
            protected override void DidUnload() => steps.Add(name + " unload");
        }
    }
}
