/*
 * Claims the items a player received for an item-request contribution and shows a reward popup
 * with the confirmed amount. Failures are logged and reported instead. Execute returns the
 * subscription so the caller can dispose of it.
 */
using System;
using Garvotor.Sylania.ItemRequests.Presentation.Model;
using Garvotor.Sylania.Shared.Infrastructure;
using SocialModule.Core.Actions;
using SocialModule.Presentation.Popups;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Social.Core.Actions
{
    public class ClaimItemRequestContribution
    {
        private readonly SocialModulePopupContainer socialModulePopupContainer;
        private readonly ClaimPartialItemRequest claimPartialItemRequest;
        private readonly ErrorReporter errorReporter;
        private readonly string errorMessage;

        public ClaimItemRequestContribution(
            SocialModulePopupContainer socialModulePopupContainer,
            ClaimPartialItemRequest claimPartialItemRequest,
            ErrorReporter errorReporter,
            string errorMessage)
        {
            this.socialModulePopupContainer = socialModulePopupContainer;
            this.claimPartialItemRequest = claimPartialItemRequest;
            this.errorReporter = errorReporter;
            this.errorMessage = errorMessage;
        }

        public IDisposable Execute(ItemRequestContributionView contribution)
        {
            // The contribution's Ids, ItemRequestId and ItemId identify what is claimed.
            return claimPartialItemRequest.Execute(contribution.Ids, contribution.ItemRequestId, contribution.ItemId)
                .Retry(1)
                .Subscribe(amountConfirmed =>
                {
                    // Runs for each confirmed amount the claim emits and opens the popup in the
                    // social module's container.
                    ItemRequestRewardPopup.Show(socialModulePopupContainer.GetPopupContainer(), contribution, amountConfirmed);
                }, error =>
                {
                    // On error only the stack trace is logged, the exception goes to the error
                    // reporter, and no popup is shown.
                    Debug.Log("Item request error: " + error.StackTrace);
                    errorReporter.ReportCapturedError(error);
                });
        }
    }
}
