/*
 * Counts ad shows and clicks and turns the running totals into metrics events. Each Track method
 * works in the same order: it increments the count in the repository, reads the new total back,
 * then fires any threshold event and, for clicks and rewarded videos, a counter event that carries
 * the total. Because the total is read after the write, it already includes the current event, so
 * the first show or click is reported as 1.
 */
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Ads.Core.Services
{
    public class AdCounterService
    {
        private readonly AdCounterRepository adCounterRepository;
        private readonly Metrics metrics;

        protected AdCounterService() { }

        public AdCounterService(AdCounterRepository adCounterRepository, Metrics metrics)
        {
            this.adCounterRepository = adCounterRepository;
            this.metrics = metrics;
        }

        public void TrackInterstitialShow()
        {
            adCounterRepository.AddInterstitialShow();

            int timesShown = adCounterRepository.InterstitialTimesShown();
			
            // Thresholds match exactly, so as the total grows by one per call each milestone fires
            // only on the show that reaches it. For example, the 10th show fires the first event
            // and the 11th through 19th shows fire nothing.
            if (timesShown == 10)
            {
                metrics.InterstitialShown10Times();
            }
            else if (timesShown == 20)
            {
                metrics.InterstitialShown20Times();
            }
            else if (timesShown == 50)
            {
                metrics.InterstitialShown50Times();
            }
        }

        public void TrackVideoRewardShow()
        {
            adCounterRepository.AddVideoRewardShow();

            int timesShown = adCounterRepository.VideoRewardTimesShown();
			
            if (timesShown == 1)
            {
                metrics.VideoRewardShownFirstTime();
            }
			
            // Sent on every show, including the first, so the first show produces both the
            // first-time event and a counter event with 1.
            metrics.VideoRewardShownCounter(timesShown);
        }
		

        public void TrackInterstitialClick()
        {
            adCounterRepository.AddInterstitialClick();

            int timesClicked = adCounterRepository.InterstitialTimesClicked();
			
            if (timesClicked == 1)
            {
                metrics.InterstitialClickedFirstTime();
            }
			
            metrics.InterstitialClickedCounter(timesClicked);
        }

        public void TrackVideoRewardClick()
        {
            adCounterRepository.AddVideoRewardClick();

            int timesClicked = adCounterRepository.VideoRewardTimesClicked();
			
            if (timesClicked == 1)
            {
                metrics.VideoRewardClickedFirstTime();
            }
			
            metrics.VideoRewardClickedCounter(timesClicked);
        }

        public void TrackBannerClick()
        {
            adCounterRepository.AddBannerClick();

            int timesClicked = adCounterRepository.BannerTimesClicked();
			
            if (timesClicked == 1)
            {
                metrics.BannerClickedFirstTime();
            }
			
            metrics.BannerClickedCounter(timesClicked);
        }
    }
}
