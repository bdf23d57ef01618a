/*
 * Shows clan information as a popup screen. It hosts an InfoClanController loaded from Resources
 * and adds a title, a join button and a close button around it. Awake builds and parents the inner
 * controller, so that OnCreate can read the bundle, set up the popup presenter and then forward
 * the same bundle and later lifecycle calls. Joining goes through the presenter with the clan the
 * inner controller reports, and success is published to observers through a subject.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

using static Functional.Maybe.MaybeReturns;
using static Functional.Maybe.MaybeSideEffects;
using static UniRx.UnityUIComponentExtensions;
using static UnityEngine.Object;
using static UnityEngine.KeyCode;
using static UnityEngine.Vector3;

namespace Almenix.Presentation.Clans.InfoClan {
    public class InfoClanPopupController : ScreenLifeCycle, InfoClanPopupView {
        [SerializeField] public Text Title;
        [SerializeField] public Button JoinClanButton;
        [SerializeField] public Button CloseButton;
        [SerializeField] public GameObject Container;
        private const string ReferralParam = "SearchTypeReferralParam";
        private const string ResultPositionParam = "ResultPositionParam";
        private InfoClanController clanController;
        private InfoClanPopupPresenter presenter;
        private ClanModel clanModel;
        public const string ShowControls = "ShowControls";
        private CompositeDisposable disposables;
        private Subject<InfoClanPopupEvent> subject;

        void Update() {
            // Escape acts like the close button and destroys the popup.
            if (Input.GetKeyDown(Escape)) OnCloseButtonPressed();
        }

        /// <summary>
        /// Builds the usual bundle plus a false ShowControls flag, which the inner controller reads
        /// to hide member tile controls.
        /// </summary>
        public static Bundle GetBundleWithControlVisibility(ClanModel clan, string referral, int resultPosition) {
            var bundle = GetBundle(clan, referral, resultPosition);
            bundle.Set(false, ShowControls);
            return bundle;
        }

        public static Bundle GetBundle(ClanModel clanModel, string referral, int resultPosition) {
            var bundle = new Bundle();
            // The clan model is stored by type, so InfoClanController's OnCreate picks it up from
            // the same bundle.
            bundle.Set(clanModel);
            bundle.Set(referral, ReferralParam);
            bundle.Set(resultPosition, ResultPositionParam);
            return bundle;
        }

        /// <summary>
        /// Runs when the popup is instantiated, before OnCreate, so the inner controller exists by
        /// the time the bundle arrives.
        /// </summary>
        private void Awake() {
            var go = Instantiate(Resources.Load("Clans/Screens/InfoClanScreen")) as GameObject;
            clanController = go.GetComponent<InfoClanController>();
            clanController.transform.SetParent(Container.GetComponent<RectTransform>());
            clanController.transform.localPosition = GetInitialPosition();
            clanController.transform.localScale = one;
            // Placed first among Container's children so that later siblings draw over it, then
            // stretched to fill.
            clanController.gameObject.transform.SetAsFirstSibling();
            clanController.gameObject.Stretch();
            // The inner controller builds its presenter from Source during its own OnCreate, so
            // Source is set here first.
            clanController.Source = "clan_info";
        }

        public override void OnCreate(Bundle bundle) {
            subject = new Subject<InfoClanPopupEvent>();
            // A missing ClanModel becomes the type's default value.
            clanModel = bundle.Get<ClanModel>().OrElseDefault();
            presenter = InfoClanPopupViewFactory.ProvideClanInfoPopupPresenter(this);
            presenter.OnCreate(clanModel);
            // Both parameters are optional; an absent one leaves the presenter's value unchanged.
            bundle.Get<int>(ResultPositionParam).Do(position => presenter.ResultPosition = position);
            bundle.Get<string>(ReferralParam).Do(referral => presenter.Referral = referral);
            clanController.OnCreate(bundle);
            clanController.Source = "clan_info";
            // A close request from the inner controller only deactivates this popup, while the
            // close button destroys it.
            clanController.OnNeedClose(Close);
            base.OnCreate(bundle);
            SubscribeToButtonEvents();
        }

        private void SubscribeToButtonEvents() {
            disposables = new CompositeDisposable {
                JoinClanButton.OnClickAsObservable().Subscribe(_ => OnAcceptButtonPressed()),
                CloseButton.OnClickAsObservable().Subscribe(_ => OnCloseButtonPressed())
            };
        }

        private void OnAcceptButtonPressed() {
            // The clan comes from the inner controller's presenter, not from the bundle's model.
            presenter.OnJoinToClanButtonEvent(clanController.GetCurrentClan());
        }

        private void OnCloseButtonPressed() {
            Destroy(gameObject);
        }

        public override void OnPause() {
            clanController.OnPause();
        }

        public override void OnResume(string referral) {
            clanController.OnResume(referral);
        }

        public void CloseInfo() {
            clanController.CloseInfo();
        }

        public void Close() {
            gameObject.SetActive(false);
        }

        public void OpenInfo() {
            clanController.OpenInfo();
        }

        void InfoClanPopupView.SetTitleText(string text) {
            Title.text = text;
        }

        public void ShowJoinButton() {
            JoinClanButton.gameObject.SetActive(true);
        }

        public void HideJoinButton() {
            JoinClanButton.gameObject.SetActive(false);
        }

        void OnDestroy() {
            // Subscriptions are disposed before the presenter is torn down.
            if (!disposables.IsDisposed) disposables.Dispose();
            presenter.OnDestroy();
        }

        public IObservable<InfoClanPopupEvent> GetObservable() {
            // The subject is created in OnCreate, so observers need to subscribe after that.
            return subject;
        }

        public void EmitJoinSucceedEvent() {
            subject.OnNext(InfoClanPopupEvent.OnJoinSucceed);
        }
    }
}
