/*
 * Drives the game-creation widget. It fills a fixed pool of opponent slots with friends or search
 * results and tracks at most one selected opponent. When the view asks to create a game, it starts
 * one against that opponent, or a random game if none is selected. Remote calls are wrapped with
 * the loader, and their subscriptions are gathered in one Disposer that Reset and Hide dispose. A
 * created game is passed through IfPlayable to OnNewGameCreated.
 */
using UniRx;
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using static Garvotor.Sylania.Shared.Infrastructure.Metrics;

namespace Garvotor.Sylania.ClassicMode.Presentation{

	public class GameCreationWidgetPresenter{

		protected GameCreationWidgetPresenter(){}

		private readonly GameCreationWidget view;
		private readonly Func<bool, IObservable<GameInMyTurn>> createGame;
		/// <summary>
		/// Slots are created once in the constructor, AmountOfOponents of them, and are reused for
		/// every friends list and search.
		/// </summary>
		private readonly List<OponentWidgetItem> oponentItems;
		private readonly Func<IObservable<List<UserProfile>>> getFriends;
		private readonly Func<long, IObservable<GameInMyTurn>> createGameAgainstOpponent;
		private readonly Func<String, IObservable<List<UserProfile>>> searchUsers;
		private readonly LoaderView loader;
		private readonly Disposer subscriptions = Disposer.Create();

		/// <summary>
		/// Nothing means the random opponent is chosen; CreateGame reads this to decide which kind
		/// of game to start.
		/// </summary>
		private Maybe<OponentWidgetItem> selectedOponentItem;

		private const int AmountOfOponents = 19;

		public GameCreationWidgetPresenter(GameCreationWidget view,
			CreateGame createGameAction, CreateGameAgainstOpponent createGameAgainstOpponentAction,
			GetFriends getFriendsAction, SearchUsers searchUsers, LoaderView loader){

			this.view = view;
			this.loader = loader;
			this.getFriends = () => getFriendsAction.Execute().ShowLoading(loader);
			// Unlike the other calls, search is not wrapped with the loader here; Filter adds
			// ShowLoading where it subscribes.
			this.searchUsers = searchUsers.Execute;
			this.createGame = (isTutorial) => createGameAction.Execute(isTutorial).ShowLoading(loader);
			this.createGameAgainstOpponent = (opponentId) => createGameAgainstOpponentAction.Execute(opponentId, GameAgainstFriendLocation.DashboardFriendsList).ShowLoading(loader);

			view.OnCreateGame += CreateGame;
			view.OnFilter += Filter;
			view.OnRandomOpponentSelected += DeselectOpponent;

			this.oponentItems = view.InstantiateOpponentItems(AmountOfOponents);
			oponentItems.ForEach(item => item.OnClick += SelectOpponent);
		}

		public virtual event Action<GameState, Step> OnNewGameCreated;

		/// <summary>
		/// Reset runs first so old slots, the selection and pending requests are cleared before
		/// friends are fetched again.
		/// </summary>
		public virtual void Present() {
			Reset();
			view.ResetSearchText();
			view.Show();
			view.SelectRandomOpponent();
			PresentFriends();
		}

		private void Reset() {
			DeselectOpponent();
			oponentItems.ForEach(item => item.Hide());
			subscriptions.Dispose();
		}

		private void PresentFriends(){
			IDisposable subscription = getFriends().Subscribe(ShowFriends);
			subscriptions.Add(subscription);
		}

		/// <summary>
		/// Every change resets the list. An empty query reloads friends and then returns through
		/// the length check. One or two characters leave all slots hidden. Three or more run a user
		/// search, so "ann" searches while "an" shows nothing.
		/// </summary>
		private void Filter(string query){
			Reset();
			if (query.IsEmpty()) {
				PresentFriends();		
			}
			if (query.Length < 3) {
				return;
			}
			IDisposable subscription = searchUsers(query).ShowLoading(loader).Subscribe(ShowFriends);
			subscriptions.Add(subscription);
		}

		/// <summary>
		/// The previous selection is deselected before the new item is selected, so at most one
		/// slot is marked.
		/// </summary>
		private void SelectOpponent(OponentWidgetItem opponentItem){
			view.DeselectRandomOpponent();
			DeselectOpponent();
			opponentItem.Select();
			selectedOponentItem = opponentItem.ToMaybe<OponentWidgetItem>();
		}

		private void ShowFriends(IEnumerable<UserProfile> friends){
			// Take caps the list at the slot count so the index never passes the last slot. With
			// 25 profiles only the first 19 are shown; with 5, the other 14 stay hidden from
			// Reset.
			var friendList = friends.Take(AmountOfOponents).ToList();
			var counter = 0;
			foreach (var friend in friendList){
				oponentItems[counter].Show(friend);
				counter++;
			}
		}

		private void DeselectOpponent(){
			selectedOponentItem.Do(item => item.Deselect());
			selectedOponentItem = Maybe<OponentWidgetItem>.Nothing;
		}

		/// <summary>
		/// With a selected slot its user id is used; otherwise a random game is created with the
		/// tutorial flag.
		/// </summary>
		private void CreateGame(bool tutorial = false){
			selectedOponentItem.Do(selectedItem => PlayAgainstOpponent(selectedItem.GetUserId()))
								.DoWhenAbsent(() => {CreateRandomGame(tutorial);});
		}

		public void PlayAgainstOpponent(long userId){
			IDisposable subscription = createGameAgainstOpponent(userId).Subscribe(
				gameMessage => PresentNewGame(gameMessage)
			);
			subscriptions.Add(subscription);
		}

		public void CreateRandomGame(bool isTutorial){
			// The empty error handler means a failed random-game request ends with nothing
			// presented.
			IDisposable subscription = createGame(isTutorial).Subscribe(
				gameMessage => PresentNewGame(gameMessage), exception => {});
			subscriptions.Add(subscription);
		}

		private void PresentNewGame(GameInMyTurn gameInMyTurn){
			gameInMyTurn.IfPlayable(OnNewGameCreated);
		}

		public virtual void Hide(){
			view.Hide();
			subscriptions.Dispose();
		}
	}
}
