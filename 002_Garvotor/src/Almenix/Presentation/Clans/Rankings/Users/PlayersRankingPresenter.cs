/*
 * Loads the players ranking and reports clicks on its entries. OnResume loads at once when
 * connected; otherwise it waits for the next connected status and then loads once. Each
 * UserRanking is mapped to a highlighted item when its id matches the logged user's id, or to a
 * standard item otherwise. A click publishes the user's id, name and clan on a shared subject. All
 * subscriptions, including the serial one for reconnection, end when OnDestroy disposes the
 * CompositeDisposable.
 */
using System;
using Almenix.Core.Actions;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Actions.Users;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans.Dto;
using Almenix.Presentation.Navigations;
using Garvotor.I18n;
using UniRx;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans.Rankings;

namespace Almenix.Presentation.Clans.Rankings.Users
{
    public class PlayersRankingPresenter
    {
        private readonly GetPlayersRanking getPlayersRanking;
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        /// <summary>
        /// Keeps at most one wait for reconnection; a later assignment disposes the earlier one.
        /// </summary>
        private readonly SerialDisposable connectionSubscription = new SerialDisposable();
        private readonly UsersRankingView view;
        private readonly ISubject<UserInfoDto> userInfoSubject;
        private readonly Navigator navigator;
        private readonly I18nTexts i18nTexts;
        private readonly IsConnected isConnected;
        private readonly GetConnectionChanges getConnectionChanges;

        public PlayersRankingPresenter(UsersRankingView view, GetPlayersRanking getPlayersRanking, ISubject<UserInfoDto> userInfoSubject, Navigator navigator, I18nTexts i18nTexts, IsConnected isConnected, GetConnectionChanges getConnectionChanges)
        { 
            this.getPlayersRanking = getPlayersRanking;
            this.userInfoSubject = userInfoSubject;
            this.navigator = navigator;
            this.i18nTexts = i18nTexts;
            this.isConnected = isConnected;
            this.getConnectionChanges = getConnectionChanges;
            this.view = view;
            // Added to disposables so OnDestroy also cancels a wait for reconnection that has not
            // fired yet.
            disposables.Add(connectionSubscription);
        }

        /// <summary>
        /// When online, the ranking loads once. When offline, it loads on the next change to
        /// connected. Only one such subscription is kept, and it ends after that load.
        /// </summary>
        public void OnResume()
        {
            if (isConnected.Execute()) { Init(); }
            else
            {
                // Where drops false statuses and Take(1) ends the subscription after the first
                // true one, so the ranking loads once per reconnection.
                connectionSubscription.Disposable =
                getConnectionChanges.Execute().Where(status => status).Take(1)
                    .Subscribe(_ => { Init(); });
            }
        }

        private void Init()
        {
            // Each call adds a new ranking subscription; earlier ones are kept until OnDestroy.
            disposables.Add(SubscribeToGetUsersRanking());
        }

        private void HandleRankingException(Exception exception)
        {
            // Only a timeout raises the popup, and only while the ranking screen is visible; other
            // errors are ignored.
            if (exception is TimeoutException && view.IsVisible())
            {
                navigator.ShowMessagePopup(i18nTexts.GetText("TID_inbox_error"));
            }
        }

        private IDisposable SubscribeToGetUsersRanking()
        {
            return getPlayersRanking.Execute().Select(MapToUserRankingItems)
                .Subscribe(
                    usersRanking => { view.LoadUsersRanking(usersRanking); }, HandleRankingException);
        }

        private IList<UserRankingItem> MapToUserRankingItems(IList<UserRanking> usersRanking)
        {
            return usersRanking.Select(MapUserItem).ToList();
        }

        private UserRankingItem MapUserItem(UserRanking user)
        { 
            // Example: if the logged user's id equals user.Id, that row is built with
            // FromHighlighted, and every other row uses FromStandard.
            return IsLoggedUser(user) ? UserRankingItem.FromHighlighted(user) : UserRankingItem.FromStandard(user);
        }

        private bool IsLoggedUser(UserRanking user)
        {
            return UserConfigurations.LoggedUserId.Equals(user.Id);
        }

        public void OnUserClick(UserRankingItem item)
        {
            // Only the user's id, name, clan id and clan name are published; what happens next
            // depends on the subject's subscribers.
            UserInfoDto userInfoDto = new UserInfoDto(item.Id, item.Name, item.ClanId, item.ClanName);
            userInfoSubject.OnNext(userInfoDto);
        }

        public void OnDestroy()
        {
            // The IsDisposed check keeps a repeated OnDestroy from disposing twice.
            if (!disposables.IsDisposed) { disposables.Dispose(); }
        }

        public void OnPause()
        {
        }
    }

    public static class PlayersRankingViewProvider
    {
        public static PlayersRankingPresenter ProvidePlayersRankingPresenter(UsersRankingView view)
        {
            // Takes the ranking action from RankingsProvider, the user info subject from
            // UserProvider and the rest from ClanProvider.
            return new PlayersRankingPresenter(view, RankingsProvider.ProvideGetPlayersRanking(), UserProvider.ProvideUserInfoEventSubject(), ClanProvider.ProvideNavigator(), ClanProvider.ProvideI18nTexts(), ClanProvider.ProvideIsConnected(), ClanProvider.ProvideGetConnectionChanges());
        }
    }
}
