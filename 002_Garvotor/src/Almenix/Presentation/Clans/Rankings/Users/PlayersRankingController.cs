/*
 * A Unity screen that shows the players ranking. On create it builds its presenter, instantiates
 * the user list prefab into RankingContainer, and routes item clicks to the presenter. Resume,
 * pause and destroy are passed on to the presenter, which loads the ranking and hands it back
 * through LoadUsersRanking.
 */
using Almenix.Presentation.Navigations;
using UnityEngine;
using Almenix.Utils;
using Almenix.Presentation.Clans;

namespace Almenix.Presentation.Clans.Rankings.Users
{
    public class PlayersRankingController : ScreenLifeCycle, UsersRankingView
    {
        private PlayersRankingPresenter presenter;
        private GameObject userList;
        public GameObject RankingContainer;
        private UserListController usersController;

        public override void OnCreate(Bundle bundle)
        {
            presenter = PlayersRankingViewProvider.ProvidePlayersRankingPresenter(this);
            ConfigureRanking(RankingContainer.transform);
        }

        private void ConfigureRanking(Transform containerTransform)
        {
            userList = Instantiate(Resources.Load("Clans/Items/UserList")) as GameObject;
            usersController = userList.GetComponent<UserListController>();
            usersController.ConfigureIn(containerTransform);
            // The user list is created with the referral "ranking_general".
            usersController.OnCreate(GetBundle("ranking_general"));
            // The presenter must be built before this line, since the method group is bound to the
            // current presenter instance here.
            usersController.SetOnClickItemAction(presenter.OnUserClick);
        }

        public override void OnResume(string referral)
        {
            presenter.OnResume();
        }

        public override void OnPause()
        {
            presenter.OnPause();
        }

        public bool IsVisible()
        {
            // activeInHierarchy is false whenever this object or any parent is inactive; the
            // presenter uses it to decide whether to show a timeout popup.
            return gameObject.activeInHierarchy;
        }

        public void LoadUsersRanking(System.Collections.Generic.IList<UserRankingItem> usersRankingItems)
        {
            usersController.LoadRanking(usersRankingItems);
        }

        private void OnDestroy()
        {
            presenter.OnDestroy();
        }

        public static Bundle GetBundle(string referral = "")
        {
            Bundle bundle = new Bundle();
            bundle.SetReferral(referral);
            return bundle;
        }
    }
}
