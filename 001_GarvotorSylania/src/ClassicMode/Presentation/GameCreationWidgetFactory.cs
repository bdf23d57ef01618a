/*
 * Builds the presenter for the game creation widget. The factory receives the game creation,
 * friend and user search actions and the loader view once, then Create pairs them with each view
 * it is given.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public class GameCreationWidgetFactory
    {
        private readonly CreateGame createGame;
        private readonly GetFriends getFriends;
        private readonly LoaderView loader;
        private readonly CreateGameAgainstOpponent createGameAgainstOpponent;
        private readonly SearchUsers searchUsers;
        private readonly SearchFriends searchFriendsAction;
        private readonly FeatureChecker featureChecker;

        protected GameCreationWidgetFactory(){}
        
        /// <summary>
        /// Parameters arrive in a different order from the presenter's constructor arguments; the
        /// assignments below map them by name.
        /// </summary>
        public GameCreationWidgetFactory(CreateGame createGameAction, 
            CreateGameAgainstOpponent createGameAgainstOpponentAction, GetFriends getFriendsAction,
            SearchUsers searchUsers, SearchFriends searchFriendsAction, 
            FeatureChecker featureChecker, LoaderView loader)
        {
            createGameAgainstOpponent = createGameAgainstOpponentAction;
            createGame = createGameAction;
            getFriends = getFriendsAction;
            this.loader = loader;
            this.searchUsers = searchUsers;
            this.searchFriendsAction = searchFriendsAction;
            this.featureChecker = featureChecker;
        }

        /// <summary>
        /// Each call makes a new presenter, and all of them share the same action and loader
        /// instances.
        /// </summary>
        public virtual GameCreationWidgetPresenter Create(GameCreationWidget view)
        {
            return new GameCreationWidgetPresenter(view, createGame, createGameAgainstOpponent, getFriends,
                searchUsers, loader);
        }
    }
}
