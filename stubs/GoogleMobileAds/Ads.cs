// Stands in for the Google Mobile Ads SDK for Unity (GoogleMobileAds.Api), the parts the project's own
// GoogleMobileAds/ folder does not hold: MobileAds, the ad request, sizes, the banner, interstitial and
// rewarded video ads and their event arguments. Built with the game, as its AdPosition is the project's.
// No ad network is reached: every ad loads on the next frame of the engine stand-in, shows, and (the
// full-screen ones) closes on the frame after, a rewarded video giving its reward first, so the game's
// ad flows run to their end.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool Initialized { get; private set; }

        public static void Initialize(string appId)
        {
            Initialized = true;
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    /// <summary>Not in the SDK: what the three ad kinds share, loading from a request on the next frame, and their events.</summary>
    public abstract class StandInAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected bool Loaded { get; set; }

        protected bool Destroyed { get; set; }

        protected void Load(AdRequest request)
        {
            FrameLoop.Post(() =>
            {
                if (Destroyed)
                {
                    return;
                }
                if (request == null)
                {
                    Raise(OnAdFailedToLoad, new AdFailedToLoadEventArgs { Message = "No ad request" });
                    return;
                }
                Loaded = true;
                Raise(OnAdLoaded, EventArgs.Empty);
            });
        }

        protected void RaiseOpening()
        {
            Raise(OnAdOpening, EventArgs.Empty);
        }

        protected void RaiseClosed()
        {
            Raise(OnAdClosed, EventArgs.Empty);
        }

        protected void Raise<T>(EventHandler<T> handlers, T args) where T : EventArgs
        {
            if (handlers != null)
            {
                handlers(this, args);
            }
        }
    }

    public class BannerView : StandInAd
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public BannerView(string adUnitId, AdSize adSize, int x, int y)
        {
        }

        private bool hidden;

        /// <summary>On screen: loaded and not hidden (as in the SDK, a banner shown before its ad loads appears once it loads).</summary>
        public bool Visible
        {
            get { return Loaded && !Destroyed && !hidden; }
        }

        public void LoadAd(AdRequest request)
        {
            Load(request);
        }

        public void Show()
        {
            hidden = false;
        }

        public void Hide()
        {
            hidden = true;
        }

        public void Destroy()
        {
            Destroyed = true;
        }
    }

    public class InterstitialAd : StandInAd
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load(request);
        }

        /// <summary>Opens at once and closes on the next frame; an ad shows once.</summary>
        public void Show()
        {
            if (!Loaded)
            {
                return;
            }
            Loaded = false;
            RaiseOpening();
            FrameLoop.Post(RaiseClosed);
        }
    }

    public class RewardBasedVideoAd : StandInAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(request);
        }

        /// <summary>Opens at once; on the next frame the video has played to its end: the reward, then the close.</summary>
        public void Show()
        {
            if (!Loaded)
            {
                return;
            }
            Loaded = false;
            RaiseOpening();
            FrameLoop.Post(() =>
            {
                Raise(OnAdRewarded, new Reward { Type = "reward", Amount = 1 });
                RaiseClosed();
            });
        }
    }
}

namespace GoogleMobileAds.Common
{
    public static class Utils
    {
        public static void CheckInitialization()
        {
            if (!GoogleMobileAds.Api.MobileAds.Initialized)
            {
                Debug.Log("MobileAds.Initialize() must be called before the ads are used.");
            }
        }

        public static Texture2D GetTexture2DFromByteArray(byte[] img)
        {
            var texture = new Texture2D(1, 1);
            return texture.LoadImage(img) ? texture : null;
        }
    }
}
