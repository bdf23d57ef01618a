/*
 * Checks AdsService with one interstitial placement, for the admob mediator, parsed from JSON. The
 * provider serves the editor interstitials, and Initialized becomes true only when initialization
 * is given the app id from the config. One test requests, shows and closes the ad through its
 * spawned close button; the other checks that a placement missing from the config is reported.
 */
using System.Collections.Generic;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using Garvotor.Ads.UnityEditorAds.Ads;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Platform
{
    public class AdsServiceTests
    {
        /// <summary>
        /// One placement, "interstitial", served through the mediator "admob", whose Android app id
        /// is "app-1".
        /// </summary>
        private const string ConfigJson =
            "{\"Placements\":[{\"Id\":\"interstitial\",\"Format\":\"Interstitial\",\"AdUnitId\":\"unit-1\",\"MediatorId\":\"admob\"}]," +
            "\"Mediators\":[{\"Id\":\"admob\",\"AppIds\":{\"Android\":\"app-1\"}}]}";

        public AdsServiceTests()
        {
            // xUnit builds a new instance for each test, so every test starts from a reset frame
            // loop.
            FrameLoop.Reset();
        }

        [Fact]
        public void RequestedInterstitialIsShownOnceAndReportsItsClose()
        {
            var provider = new EditorInterstitials();
            var ads = new AdsService(ConfigParser.Parse(ConfigJson), provider);
            var closed = false;

            ads.Request("interstitial");
            // Initialized holds only if the provider was initialized with "app-1", the app id the
            // config gives the admob mediator.
            Assert.True(provider.Initialized);
            Assert.True(ads.Has("interstitial"));
            Assert.True(ads.Show("interstitial", new AdEvents { OnClose = () => closed = true }));
            // The editor interstitial is found by the name of its spawned clone.
            var view = GameObject.Find("UnityEditorInterstitial(Clone)");
            view.transform.Find("close").GetComponent<Button>().onClick.Invoke();
            // Frames are run so the view's removal takes effect; Unity's overloaded equality then
            // makes the destroyed object compare equal to null.
            FrameLoop.RunFrames(2);

            Assert.True(closed);
            Assert.True(view == null);
            // Once shown, the interstitial no longer counts as available.
            Assert.False(ads.Has("interstitial"));
        }

        [Fact]
        public void PlacementTheConfigLacksIsReportedAndNotShown()
        {
            var ads = new AdsService(ConfigParser.Parse(ConfigJson), new EditorInterstitials());
            var errors = new List<System.Exception>();
            ads.ErrorEmmiter.Subscribe(errors.Add);

            ads.Request("rewarded");

            Assert.False(ads.Show("rewarded", new AdEvents()));
            // Two configuration errors: one from Request and one from Show of the placement the
            // config lacks.
            Assert.Equal(2, errors.Count);
            Assert.All(errors, error => Assert.IsType<AdsServiceConfigurationException>(error));
        }

        /// <summary>A provider of the admob mediator whose interstitials are the project's editor ads.</summary>
        private class EditorInterstitials : IAdsProvider, IInterstitialProvider
        {
            public bool Initialized { get; private set; }
            public string ID => "GoogleMobileAds";
            public IEnumerable<string> SupportedMediators => new[] { "admob" };

            public IObservable<IAdsProvider> Initialize(string appId)
            {
                // Initialized is set when the result is subscribed to, and is true only for
                // "app-1".
                return Observable.Return<IAdsProvider>(this).Do(_ => Initialized = appId == "app-1");
            }

            public IObservable<IInterstitial> RequestInterstitial(Placement placement)
            {
                // Each request returns a new editor interstitial, built with the provider's ID and
                // the placement's ad unit id.
                return Observable.Return<IInterstitial>(new UnityEditorInterstitial(ID, placement.AdUnitId));
            }
        }
    }
}
