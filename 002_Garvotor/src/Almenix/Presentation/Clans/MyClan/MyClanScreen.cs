/*
 * Hosts the my-clan screen by cloning the InfoClanScreen prefab under itself and pairing it with a
 * MyClanPresenter for analytics. OnCreate builds the presenter and sets up the info screen. It
 * passes the bundle's Clan or CreateClanRequest to the presenter and then hands the whole bundle
 * to the info controller. Pause and resume are forwarded, and the GetBundle overloads build the
 * bundles this screen expects.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Functional.Maybe;
using UnityEngine;

namespace Almenix.Presentation.Clans.MyClan
{
    public class MyClanScreen : ScreenLifeCycle
    {
        private InfoClanController clanController;
        private MyClanPresenter presenter;
        
        public override void OnCreate(Bundle bundle)
        {
            presenter = MyClanPresenterProvider.ProvidePresenter();

            InstantiateInfoScreen();

            // A bundle from either GetBundle overload holds only one of these types. If both were
            // present, the request would win, because its OnCreate clears the clan.
            bundle.Get<Clan>().Do(presenter.OnCreate);
            bundle.Get<CreateClanRequest>().Do(presenter.OnCreate);
            
            clanController.OnCreate(bundle);
        }

        /// <summary>
        /// Clones the prefab, closes the info view and tags it with source "my_clan". It then
        /// parents it under this screen, resets the scale and stretches it. Making it the last
        /// sibling draws it above its siblings in the UI.
        /// </summary>
        private void InstantiateInfoScreen()
        {
            var infoClanObject =
                Instantiate(Resources.Load("Clans/Screens/InfoClanScreen")) as GameObject;

            clanController = infoClanObject.GetComponent<InfoClanController>();

            clanController.CloseInfo();
            clanController.Source = "my_clan";
            clanController.transform.SetParent(transform);
            clanController.transform.localScale = Vector3.one;
            clanController.gameObject.transform.SetAsLastSibling();

            clanController.gameObject.Stretch();
        }

        public override void OnPause()
        {
            clanController.OnPause();
        }

        /// <summary>
        /// The presenter sends its analytics first, then the info controller resumes.
        /// </summary>
        public override void OnResume(string referral)
        {
            presenter.OnResume(referral);            
            clanController.OnResume(referral);
        }

        private void OnDestroy()
        {
            presenter.OnDestroy();
        }
        /// <summary>
        /// The clan is stored without a key and read back by the keyless Get&lt;Clan&gt;() in
        /// OnCreate. The CreateClanRequest overload does the same.
        /// </summary>
        public static Bundle GetBundle(Clan clan, string referral)
        {
            var bundle = new Bundle();

            bundle.Set(clan);

            bundle.SetReferral(referral);

            return bundle;
        }

        public static Bundle GetBundle(CreateClanRequest request, string referral)
        {
            var bundle = new Bundle();

            bundle.Set(request);
            bundle.SetReferral(referral);

            return bundle;
        }
    }
}
