/*
 * Hosts the news feed screen. Awake obtains the presenter, wires the close button to OnExit and
 * hides the object. Show stores the bundle and activates the object, which triggers OnEnable to
 * apply the bundle. NewsFeedScreenViewBundle's Apply calls Prepare, which runs the presenter, and
 * the presenter calls back into the Show*Feed methods to spawn cards under container and into
 * ToggleTriviatopia to pick the title.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.NewsFeed.Infrastructure.Provider;
using Garvotor.Sylania.NewsFeed.Presentation;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    public class UnityNewsFeedView : MonoBehaviour, NewsFeedView, Hideable, Showable<UnityNewsFeedView>
    {
        [SerializeField] private ClassicCardView classicCardPrefab;
        [SerializeField] private BannerCardView bannerCardPrefab;
        [SerializeField] private CaptionedImageCardView captionedImageCardViewPrefab;
        [SerializeField] private Transform container;
        [SerializeField] private Button closeButton;
        [SerializeField] private GameObject triviatopiaTitle;
        [SerializeField] private GameObject newsTitle;

        private NewsFeedPresenter presenter;
        /// <summary>
        /// Set by Show and read in OnEnable; it must be assigned before the object becomes active.
        /// </summary>
        private ViewBundle<UnityNewsFeedView> bundle;

        public event Action OnExit;

        /// <summary>
        /// Root objects of every card spawned by the Show*Feed methods.
        /// </summary>
        private List<GameObject> cards = new List<GameObject>();

        private void Awake()
        {
            presenter = NewsFeedPresenterProvider.ProvideNewsFeedScreenPresenter(this);
            // NewsFeedPresenter subscribes to OnExit in its constructor, so the close button
            // reaches its OnExit.
            closeButton.onClick.AddListener(() => { OnExit(); });
            Hide();
        }

        private void OnEnable()
        {
            // Runs on every activation, so each Show applies the bundle again and the presenter
            // re-presents, adding only cards with new ids.
            bundle.Apply(this);
        }        

        public void Hide()
        {            
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return GetType();
        }

        public IObservable<Unit> Show(ViewBundle<UnityNewsFeedView> viewBundle)
        {
            // Assigned before SetActive because activation calls OnEnable synchronously, and
            // OnEnable reads bundle.
            bundle = viewBundle;
            gameObject.SetActive(true);
            // Emits a single Unit immediately, so showing completes without waiting.
            return Observable.ReturnUnit();
        }

        public void Prepare()
        {
            presenter.Present();
        }

        public void ShowBannerFeed(string id, string imageUrl, DateTime creationDate, Action onClick, bool isVideoCardImage, bool hasDeepLink)
        {
            var card = Object.Instantiate(bannerCardPrefab, container);
            card.Show(imageUrl, creationDate, onClick, isVideoCardImage, hasDeepLink);
            cards.Add(card.gameObject);
        }

        public void ShowClassicFeed(string id, string title, string message, string imageUrl, DateTime creationDate, Action onClick, bool isVideoCardImage, bool hasDeepLink)
        {
            var card = Object.Instantiate(classicCardPrefab, container);
            card.Show(title, message, imageUrl, creationDate, onClick, isVideoCardImage, hasDeepLink);
            cards.Add(card.gameObject);
        }

        public void ShowCaptionedImageFeed(string id, string title, string message, string imageUrl, DateTime creationDate, Action onClick, bool isVideoCardImage, bool hasDeepLink)
        {
            var card = Object.Instantiate(captionedImageCardViewPrefab, container);
            card.Show(title, message, imageUrl, creationDate, onClick, isVideoCardImage, hasDeepLink);
            cards.Add(card.gameObject);
        }

        public void ToggleTriviatopia(bool isActive)
        {
            triviatopiaTitle.SetActive(isActive);
            // Exactly one of the two titles is active.
            newsTitle.SetActive(!isActive);
        }
    }
}
