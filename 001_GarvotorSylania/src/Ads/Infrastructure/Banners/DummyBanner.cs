/*
 * Banner that only writes log lines on show and hide and never loads an ad.
 */
using System;
using Garvotor.Sylania.Ads.Core.Domain;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Ads.Infrastructure.Banners
{
    public class DummyBanner : Banner
    {
        private readonly string addUnit;
    
        public DummyBanner(string addUnit)
        {
            this.addUnit = addUnit;
        }
    
        public void Show()
        {
            Debug.Log("[Ads] Showing dummy banner... " + addUnit);
        }

        public void Hide()
        {
            Debug.Log("[Ads] Hiding dummy banner... " + addUnit);
        }
        
        public IObservable<Unit> OnAdLoadSuccess()
        {
            // Each call returns a new subject that nothing ever feeds, so subscribers such as
            // BannerProvider's metrics never receive load or click events from this banner.
            return new Subject<Unit>();
        }

        public IObservable<Unit> OnAdLoadFailed()
        {
            return new Subject<Unit>();
        }
        
        public IObservable<Unit> OnAdClicked()
        {
            return new Subject<Unit>();
        }
    }
}
