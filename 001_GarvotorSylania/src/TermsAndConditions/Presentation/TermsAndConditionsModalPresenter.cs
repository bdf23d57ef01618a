/*
 * Decides whether to show the GDPR terms modal and records what the player does with it. Present
 * shows the lazily created widget only to a European Union player who has not accepted yet, and
 * passes OnAccept and OnTerms as its callbacks. Accepting stores a flag that stops later Presents,
 * while opening the terms only logs a metric.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;

using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;

namespace Garvotor.Sylania.TermsAndConditions.Presentation
{
    public class TermsAndConditionsModalPresenter
    {
        private readonly LazyInit<UnityTermsAndConditionsWidget> lazyView;
        private readonly PlayerDetails playerDetails;
        private readonly IsEuropeanUnionMember isEuropeanUnionMember;
        private readonly Metrics metrics;

        /// <summary>
        /// Leaves every dependency null, so only a subclass that overrides the members it uses can
        /// work from it.
        /// </summary>
        protected TermsAndConditionsModalPresenter() { }
        public TermsAndConditionsModalPresenter(LazyInit<UnityTermsAndConditionsWidget> view, PlayerDetails playerDetails, IsEuropeanUnionMember isEuropeanUnionMember, 
                                                Metrics metrics)
        {
            lazyView = view;
            this.playerDetails = playerDetails;
            this.isEuropeanUnionMember = isEuropeanUnionMember;
            this.metrics = metrics;
        }

        public virtual void Present()
        {
            // The stored flag is checked first, so the EU check does not run once the terms were
            // accepted.
            if (playerDetails.TermsAndConditionsShown() || IsNotEuropeanUnionMember())
                return;

            GetView().Show(OnAccept, OnTerms);
            metrics.GdprShow();
        }

        private bool IsNotEuropeanUnionMember()
        {
            return !isEuropeanUnionMember.Execute();
        }

        public virtual void OnAccept()
        {
            playerDetails.SetTermsAndConditionsShown(true);
            metrics.GdprAccept();
        }

        public virtual void OnTerms()
        {
            // Does not set the flag, so the modal appears again on the next Present.
            metrics.GdprTerms();
        }

        private TermsAndConditionsWidget GetView()
        {
            return lazyView.Get();
        }
    }
}
