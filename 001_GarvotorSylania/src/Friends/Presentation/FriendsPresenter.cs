/*
 * Drives the friends screen. Present shows an empty list, starts the link-account prompt, loads
 * friends behind the loader and then shows the view. Each typed query goes through Filter, which
 * either reloads the full list or swaps the recycler scroll for the search results widget, fed by
 * a friends filter and a user search. A play tap on any row checks lives, fetches game summaries,
 * creates a game against that user and, if the result is playable, hides this screen and resumes
 * the board. Friend loads and game creation go in one Disposer and search streams in another; Hide
 * releases both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Friends.UnityDelivery;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation;
using static Garvotor.Sylania.Shared.Infrastructure.Metrics;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using RetrieveGameSummaries = Garvotor.Sylania.ClassicMode.Core.Actions.RetrieveGameSummaries;

namespace Garvotor.Sylania.Friends.Presentation
{
    public class FriendsPresenter : Hideable
    {
        /// <summary>
        /// Actions are captured as delegates in the constructor; getFriends and
        /// createGameAgainstOpponent are wrapped in Loader.ShowLoading together with the loader
        /// view.
        /// </summary>
        private readonly Func<IObservable<List<UserProfile>>> getFriends;
        private readonly Func<long, int, IObservable<GameInMyTurn>> createGameAgainstOpponent;
        private readonly Func<string, IObservable<List<UserProfile>>> filterFriends;
        private readonly Func<string, IObservable<List<UserProfile>>> searchUsers;
        private readonly Func<IObservable<List<GameSummary>>> retrieveGames;
        private readonly FriendsView view;
        /// <summary>
        /// searchSubscriptions holds only the two streams of the current query, so a new query can
        /// drop them without touching friend loads or game creation.
        /// </summary>
        private readonly Disposer subscriptions;
        private readonly Disposer searchSubscriptions;
        private readonly BoardPresenter boardPresenter;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly DockWidgetPresenter dockWidgetPresenter;
        private readonly SearchResultsWidget searchResultsWidget;

        private readonly RecyclerScrollPresenter<FriendWidget> friendsScrollPresenter;
        /// <summary>
        /// Backing list for the recycler. ShowFriends replaces it as a whole, and
        /// PaintFriendWidgetAtIndex reads it both when painting and when play is tapped.
        /// </summary>
        private List<UserProfile> friendProfiles;

        private readonly LinkAccountPresenter linkPresenter;
        private readonly Func<bool> hasEnoughLivesToPlay;

        /// <summary>
        /// Leaves every field unset; Present and Hide are virtual, so a subclass built this way can
        /// replace them.
        /// </summary>
        protected FriendsPresenter()
        {
        }

        public FriendsPresenter(GetFriends getFriends, CreateGameAgainstOpponent createGameAgainstOpponent,
            SearchFriends searchFriends,
            SearchUsers searchUsers, RetrieveGameSummaries retrieveGameSummariesAction,
            HasEnoughLives hasEnoughLives,
            FriendsView view, BoardPresenter boardPresenter, OutOfLivesPresenter outOfLivesPresenter,
            DockWidgetPresenter dockWidgetPresenter, LoaderView loader, LinkAccountPresenterFactory linkAccountPresenterFactory,
            RecyclerScrollPresenterFactory recyclerScrollPresenterFactory)
        {
            this.getFriends = () => Garvotor.Sylania.Loader.Presentation.Loader.ShowLoading(getFriends.Execute(), loader);
            // The int argument is discarded: the action always receives only the opponent id and
            // the social-tab location.
            this.createGameAgainstOpponent = (opponentId, _) => Garvotor.Sylania.Loader.Presentation.Loader.ShowLoading(
                createGameAgainstOpponent.Execute(opponentId, GameAgainstFriendLocation.SocialTab), loader);
            this.filterFriends = searchFriends.Execute;
            this.searchUsers = searchUsers.Execute;
            this.boardPresenter = boardPresenter;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.dockWidgetPresenter = dockWidgetPresenter;
            this.retrieveGames = retrieveGameSummariesAction.Execute;
            this.hasEnoughLivesToPlay = hasEnoughLives.Execute;

            this.view = view;
            this.view.OnFilter += Filter;
            this.view.OnSearchClear += view.ClearInput;

            this.linkPresenter = linkAccountPresenterFactory.Create(view.GetLinkWidget());
            this.linkPresenter.OnLinkSuccess += OnLinkSuccess;

            // The recycler calls PaintFriendWidgetAtIndex for each widget it lays out, passing the
            // widget and its index.
            this.friendsScrollPresenter =
                recyclerScrollPresenterFactory.Create<FriendWidget>(view.GetFriendsScrollView(),
                    PaintFriendWidgetAtIndex);
            
            this.searchResultsWidget = view.GetSearchResultsWidget();
            this.searchResultsWidget.OnPlay += OnPlayEvent;

            this.subscriptions = new Disposer();
            this.searchSubscriptions = new Disposer();
        }

        public virtual void Present()
        {
            // Starting from an empty list clears the input, hides old search results and resets
            // the scroll before the asynchronous load arrives.
            ShowFriends(new List<UserProfile>());
            linkPresenter.Present(LinkSocialAccountLocation.Friends);
            UpdateFriends();
            view.Show();
        }

        private void ShowFriends(List<UserProfile> friends)
        {
            friendProfiles = friends;
            view.ClearInput();
            searchResultsWidget.Hide();
            friendsScrollPresenter.Show(friendProfiles.Count, 0);
            view.ToggleCharactersImage(friends.IsEmpty());
        }
        
        private void ShowSearchResults(IObservable<List<UserProfile>> filteredFriends, IObservable<List<UserProfile>> searchedUsers)
        {
            // Disposing first stops the streams of the previous query, so its late results can't
            // add rows to the widget that Show below clears.
            searchSubscriptions.Dispose();
            friendsScrollPresenter.Hide();
            searchResultsWidget.Show();
            
            IDisposable filteredFriendsSubscription =
                filteredFriends.Subscribe(friends => { searchResultsWidget.ShowUsersWithHeader(friends, Header.Friends); });
            
            IDisposable searchedUsersSubscription = 
                searchedUsers.Subscribe(users => { searchResultsWidget.ShowUsersWithHeader(users, Header.Other); });
            
            searchSubscriptions.Add(filteredFriendsSubscription);
            searchSubscriptions.Add(searchedUsersSubscription);
        }

        public virtual void Hide()
        {
            view.Hide();
            subscriptions.Dispose();
            searchSubscriptions.Dispose();
            linkPresenter.Hide();
            dockWidgetPresenter.Hide();
        }

        public Type GetViewType()
        {
            return typeof(FriendsView);
        }

        private void UpdateFriends()
        {
            // Each call adds a new subscription. Every emission replaces the list, which also
            // clears the input and hides search results.
            IDisposable getFriendsSubscription = getFriends().Subscribe(friends =>
            {
                ShowFriends(friends.ToList());
            });

            subscriptions.Add(getFriendsSubscription);
        }

        /// <summary>
        /// After a successful link the prompt is hidden and the list is fetched again.
        /// </summary>
        private void OnLinkSuccess()
        {
            linkPresenter.Hide();
            UpdateFriends();
        }

        public void OnPlayEvent(UserProfile friend)
        {
            if (hasEnoughLivesToPlay())
            {
                CreateGameAgainstFriend(friend);
            }
            else
            {
                ShowOutOfLivesPopup();
            }
        }

        private void CreateGameAgainstFriend(UserProfile friend)
        {
            if (!hasEnoughLivesToPlay())
            {
                ShowOutOfLivesPopup();
                return;
            }

            // Trace: if 5 summaries arrive and 2 have no EndReason, 2 is passed along, but the
            // constructor's lambda drops it. SelectMany then chains the create call, and
            // IfPlayable calls PresentBoard only for a playable game.
            IDisposable createGameSubscription =
                retrieveGames().SelectMany(games =>
                    createGameAgainstOpponent(friend.Id,
                            games.Where(game => game.Outcome.EndReason.IsNothing()).ToList().Count))
                    .Subscribe(game =>
                    {
                        game.IfPlayable(PresentBoard);
                    });

            subscriptions.Add(createGameSubscription);
        }

        private void ShowOutOfLivesPopup()
        {
            outOfLivesPresenter.Present(OutOfLivesReferral.SocialTab);
        }

        private void PresentBoard(GameState gameState, Step step)
        {
            // Hiding first disposes this screen's subscriptions and hides the dock before the
            // board takes over.
            Hide();
            boardPresenter.ResumeInMyTurn(gameState, step);
        }

        public void Filter(string query)
        {
            // The observable is built for every query but is only subscribed in the non-empty
            // branch.
            IObservable<List<UserProfile>> filteredFriends = filterFriends(query);
            
            if (query.IsEmpty())
            {
                UpdateFriends();
            }
            else
            {
                // Only the user search results decide whether the characters image is shown while
                // searching.
                IObservable<List<UserProfile>> searchedUsers = searchUsers(query).Do(ToggleCharactersImage);
                ShowSearchResults(filteredFriends, searchedUsers);
            }
        }

        private void ToggleCharactersImage(IEnumerable<UserProfile> users)
        {
            view.ToggleCharactersImage(users.IsEmpty());
        }

        private void PaintFriendWidgetAtIndex(FriendWidget widget, int index, bool paint)
        {
            // Indices past the end of the list hide the widget; with 3 friends, index 3 is
            // deactivated.
            if (index >= friendProfiles.Count)
            {
                widget.gameObject.SetActive(false);
                return;
            }

            widget.gameObject.SetActive(true);
            
            widget.Bind(friendProfiles[index], index);
            // Bind has just removed all click listeners, so a recycled widget doesn't pile up
            // handlers. The lambda reads friendProfiles[index] at tap time, so it uses whatever
            // list is current then.
            widget.OnPlay += () => OnPlayEvent(friendProfiles[index]);
        }
    }
}
