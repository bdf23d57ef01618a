/*
 * A Unity screen that hosts the clans ranking inside a container. On create it builds its
 * presenter, loads the clans ranking screen prefab from Resources and parents it into the
 * container. It then creates and resumes that child with a new bundle, which carries the
 * social-tab navigation action only if the incoming bundle has one. Resume passes straight on to
 * the presenter, which shows the container, and destroy is passed on to the presenter as well.
 */
using Almenix.Presentation.Clans;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Functional.Maybe;
using UnityEngine;

namespace Almenix.Presentation.Clans.Rankings
{
    public class RankingsController : ScreenLifeCycle, RankingsView
    {
        public Transform ClansRankingContainer;
        private RankingsPresenter presenter;
        private GameObject ClansRanking;
        private ClansRankingController clansRankingController;
        /// <summary>
        /// Key under which a caller passes a System.Action; the same key is used to forward that
        /// action to the nested ranking screen.
        /// </summary>
        public const string NavigateToSocialTabKey = "navigate_social_tab";

        private UniRx.CompositeDisposable disposables = new UniRx.CompositeDisposable();

        public override void OnCreate(Bundle bundle)
        {
            presenter = RankingsViewProvider.ProvideRankingsPresenter(this);
            presenter.OnCreate();
            ConfigureRanking(ClansRankingContainer, GetRankingController<ClansRankingController>("Clans/Screens/ClansRankingScreen"), GetClansRankingBundle(bundle));
        }

        private static Bundle GetClansRankingBundle(Bundle bundle)
        {
            Bundle clansRankingBundle = ClansRankingController.GetBundle(string.Empty);
            // Do runs only when the incoming bundle holds a value under the key, so otherwise the
            // nested bundle carries no action.
            bundle.Get<System.Action>(NavigateToSocialTabKey).Do(action => clansRankingBundle.Set<System.Action>(action, NavigateToSocialTabKey));
            return clansRankingBundle;
        }

        private void ConfigureRanking(Transform rankingContainer, ScreenLifeCycle rankingController, Bundle bundle)
        {
            var controller = ConfigureController(rankingContainer, rankingController);
            controller.OnCreate(bundle);
            // The child is resumed straight after creation, using the referral of the bundle built
            // above, which is the empty string.
            controller.OnResume(bundle.GetReferral());
        }

        private ScreenLifeCycle ConfigureController(Transform rankingContainer, ScreenLifeCycle controller)
        {
            // Scale and position are reset after reparenting, and Stretch is applied, so the child
            // sits inside the container.
            controller.transform.SetParent(rankingContainer);
            controller.transform.localScale = Vector3.one;
            controller.transform.localPosition = Vector3.zero;
            controller.gameObject.Stretch();
            controller.gameObject.SetActive(true);
            return controller;
        }

        private static ScreenLifeCycle GetRankingController<T>(string rankingView)
        {
            GameObject rankingGO = Instantiate(Resources.Load(rankingView)) as GameObject;
            // The as cast returns null when the component found is not a ScreenLifeCycle.
            return rankingGO.GetComponent<T>() as ScreenLifeCycle;
        }

        public override void OnPause()
        {
        }

        public override void OnResume(string referral)
        {
            presenter.OnResume();
        }

        public static Bundle GetBundle(string referral = "")
        {
            Bundle bundle = new Bundle();
            bundle.SetReferral(referral);
            return bundle;
        }

        public void ShowClansRanking()
        {
            ClansRankingContainer.gameObject.SetActive(true);
        }

        public void HideClansRanking()
        {
            ClansRankingContainer.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            presenter.OnDestroy();
            if (!disposables.IsDisposed) { disposables.Dispose(); }
        }
    }
}
