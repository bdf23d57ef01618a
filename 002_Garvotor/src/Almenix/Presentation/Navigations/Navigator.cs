/*
 * Screen navigation and popup contract for the clan feature: navigation methods return nothing,
 * while popups return observables that report the user's choice as a PopupEvent or a selected
 * value.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Presentation.MatchRequests;
using static Almenix.Presentation.MatchRequests.MatchPopup;
using UniRx;

namespace Almenix.Presentation.Navigations
{
    /// <summary>
    /// Values follow declaration order, from Confirmed at 0 to Expired at 3;
    /// WaitingOpponentPopupEvent copies them by cast, so reordering here shifts both enums.
    /// </summary>
    public enum PopupEvent
    {
        Confirmed,
        Cancelled,
        Closed,
        Expired
    }

    public interface Navigator
    {
        void Back();

        void NavigateToCreateClan(string referral);

        void NavigateToCreateClan(CreateClanRequest createClanRequest, string referral);

        void NavigateToEditClan(Clan myClan, string referral);
        
        /// <summary>
        /// Besides the request and referral, this takes a mode id string, unlike the other create
        /// and edit entry points.
        /// </summary>
        void NavigateToRecoverCreateClan(CreateClanRequest request, string referral, string modeId);

        void NavigateToMyClanScreen(Clan clan, string referral);

        void CreateMyClanScreen(Clan clan);

        void Clear();

        void NavigateToSearchClanScreen(string referral);

        void CreateSearchClanScreen(string referral);

        IObservable<PopupEvent> ShowMessagePopup(string message);

        IObservable<PopupEvent> ShowMessagePopup(string title, string message);

        IObservable<PopupEvent> ShowMessagePopupOkCancel(string message);

        IObservable<PopupEvent> ShowMessagePopupOk(string message);

        IObservable<PopupEvent> ShowMessagePopupOkCancel(string title, string message);

        IObservable<PopupEvent> ShowMessagePopupImage(string title, string message, string acceptButtonText);
        
        /// <summary>
        /// MatchEvent comes through the static import of MatchPopup, not from PopupEvent.
        /// </summary>
        IObservable<MatchEvent> ShowMatchPopup(string requesterId, string clanId, int ttl);

        IObservable<InfoClanPopupEvent> ShowClanInfoPopup(ClanModel clanModel, string referral, int resultPosition);

        void NavigateToMyClanScreenFromCreation(CreateClanRequest request, string referral);

        IObservable<string> ShowSelectEmblemPopup(string selectedEmblemId);

        IObservable<Country> ShowSelectCountryPopup(string selectedLocationId);

        void NavigateToRanking(string referral);

        void NavigateToMyClanScreenFromSwitchClans(Clan request, string referral);

        void ShowClanInfoPopupFromRankings(ClanModel clanModel, string referral, int position);

        /// <summary>
        /// Returns the view itself rather than an observable; its GetObservable supplies the
        /// outcome.
        /// </summary>
        WaitingOpponentView ShowWaitingOpponentPopup();
        
        /// <summary>
        /// dueTime is a double here, while InfoClanView.ShowToastMessage takes an int.
        /// </summary>
        void ShowToast(string message, double dueTime);
    }
}
