/*
 * Base for ads shown as Unity prefabs. The first Show loads the prefab at ResourcePath from
 * Resources, instantiates it and hands it to the subclass to configure; later Shows go to
 * AlreadyShownHandler instead. Subclasses push close and leave events through the two subjects.
 * Dispose marks the ad expired before running the subclass cleanup.
 */
using Garvotor.Ads.Formats;
using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Ads.UnityEditorAds.Abstractions
{
    public abstract class UnityEditorAd<T> : IAd where T : UnityEditorAdView
    {

        protected readonly string providerId;
        protected readonly string adUnitId;
        protected T view;
        /// <summary>
        /// Only Dispose sets this, so an ad reports itself expired only after it has been disposed.
        /// </summary>
        private bool expired = false;

        protected readonly ISubject<Unit> onCloseEmmiter = new Subject<Unit>();
        protected readonly ISubject<Unit> onLeavingApplicationEmmiter = new Subject<Unit>();

        protected UnityEditorAd(string providerId, string adUnitId)
        {
            this.providerId = providerId;
            this.adUnitId = adUnitId;
        }

        public IObservable<Unit> OnClose
        {
            get
            {
                return onCloseEmmiter;
            }

        }

        protected abstract string ResourcePath { get; }

        public IObservable<Unit> OnLeavingApplication
        {
            get
            {
                return onLeavingApplicationEmmiter;
            }
        }

        public bool IsExpired()
        {
            return expired;
        }

        public virtual void Show()
        {
            // If the ad was already shown, there is no need to show it again
            if(view != null) {
                Debug.Log("ad was already shown, calling fallback AlreadyShownHandler()");
                AlreadyShownHandler();
                return;
            }

            var original = Resources.Load<T>(ResourcePath);
            var instance = UnityEngine.Object.Instantiate(original);
            view = instance;
            ConfigureAdView(view);
        }

        protected virtual void AlreadyShownHandler(){}

        protected abstract void ConfigureAdView(T view);

        protected abstract void DisposeHandler();
        
        public  void Dispose()
        {
            // Set first so the ad counts as expired even if DisposeHandler throws.
            expired = true;
            DisposeHandler();
        }
    }
}
