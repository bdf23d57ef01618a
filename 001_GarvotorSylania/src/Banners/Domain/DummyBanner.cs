/*
 * Banner that only logs Show and Hide calls with its ad unit. Its event streams are new subjects
 * that nothing ever pushes to.
 */
using UnityEngine;
using UniRx;

namespace Garvotor.Sylania.Banners.Domain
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
            // A new Subject is returned on each call and nothing calls OnNext on it, so
            // subscribers never receive a value.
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
