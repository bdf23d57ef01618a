/*
 * Unity UI button that shows the item-request prompt, a locked or active look and a countdown, and
 * passes clicks and lifecycle events to an ItemRequestButtonPresenter. The presenter decides every
 * state change and applies it through the view methods here. Awake caches the RectTransform, turns
 * clicking off and hides the countdown. Init must then create the presenter before Start, any
 * click, pause, resume or destroy, because each of those calls it. Start resumes the presenter
 * once, and Update moves the button to the end of its siblings on its second active frame.
 */
using System;
using Functional.Maybe;
using ItemRequests.Presentation.LifeCycles;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ItemRequests.Presentation.Buttons
{
    public class ItemRequestButtonController : ItemRequestLifeCycle, ItemRequestButtonView
    {
        /// <summary>
        /// Number of frames the button must be active in the hierarchy before it is moved to the
        /// last sibling position.
        /// </summary>
        private const int WaitLayout = 2;
        public GameObject Content;
        public Button Button;
        public GameObject IconActive;
        public GameObject IconLocked;
        public GameObject BackTextActive;
        public GameObject BackTextLocked;
        public Text MessageText;
        public GameObject RemainingTimeContainer;
        public Text ReminingTimeText;
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private ItemRequestButtonPresenter presenter;
        /// <summary>
        /// Counts active frames; null means the move to last sibling is done and Update stops
        /// counting.
        /// </summary>
        private int? activeInHierarchyCount = 0;

        public RectTransform RectTransform { get; private set; }

        private void Awake()
        {
            RectTransform = GetComponent<RectTransform>();
            DisableButtonComponent();
            HideRemainingTime();

            SubscribeToButtonEvents();
        }

        private void Start()
        {
            // Resumes the presenter, which loads the remaining time, when a CanvasGroup exists on
            // this object or one of its ancestors.
            gameObject.GetComponentInParent<CanvasGroup>()
                .ToMaybe()
                .Select(parent => parent.interactable)
                .Do(_ => { OnResume("awake"); });
        }

        private void Update()
        {
            EvaluateIfSetAsLastSiblingIsNeeded();
        }

        public void Show()
        {
            Content.SetActive(true);
        }

        public void Hide()
        {
            Content.SetActive(false);
        }

        private void EvaluateIfSetAsLastSiblingIsNeeded()
        {
            // Trace: on the first active frame the count becomes 1 and the method returns; on the
            // second it becomes 2, which meets WaitLayout, so the button becomes the last sibling
            // and the count becomes null. Inactive frames are not counted.
            if(!activeInHierarchyCount.HasValue)            
                return;
            
            if(!gameObject.activeInHierarchy)
                return;
            
            activeInHierarchyCount = activeInHierarchyCount + 1;
            if(activeInHierarchyCount < WaitLayout)
                return;
            
            // In a Unity UI hierarchy the last sibling is drawn after the others, so it appears on
            // top.
            transform.SetAsLastSibling();
            activeInHierarchyCount = null;
        }

        private void SubscribeToButtonEvents()
        {
            // Clicks only arrive while Button.enabled is true, which the presenter sets through
            // EnableButtonComponent and DisableButtonComponent.
            disposables.Add(Button.OnClickAsObservable().Subscribe(_ => presenter.OnButtonPressed()));
        }

        public void SetMessage(string message)
        {
            MessageText.text = message;
        }

        public void ShowRemainingTime()
        {
            RemainingTimeContainer.SetActive(true);
        }

        public void HideRemainingTime()
        {
            RemainingTimeContainer.SetActive(false);
        }

        public void UpdateRemainingTime(int secondsRemaining)
        {
            // Uses the Hours component, so whole days drop out: 3725 seconds show as 01:02:05, and
            // 90000 seconds as 01:00:00.
            var remainingTime = TimeSpan.FromSeconds(secondsRemaining);
            var message = string.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
            ReminingTimeText.text = message;
        }

        /// <summary>
        /// Swaps only the active and locked visuals; whether clicks are accepted is set separately
        /// by EnableButtonComponent.
        /// </summary>
        public void EnableButton()
        {
            IconActive.SetActive(true);
            IconLocked.SetActive(false);

            BackTextActive.SetActive(true);
            BackTextLocked.SetActive(false);
        }

        public void DisableButton()
        {
            IconActive.SetActive(false);
            IconLocked.SetActive(true);

            BackTextActive.SetActive(false);
            BackTextLocked.SetActive(true);
        }

        private void OnDestroy()
        {
            // Disposes the click subscription, then lets the presenter drop its own subscriptions.
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }

            presenter.OnDestroy();
        }

        public void Init()
        {
            presenter = ItemRequestButtonPresenterProvider.Provide(this);
            presenter.Init();
        }

        public void EnableButtonComponent()
        {
            Button.enabled = true;
        }

        public void DisableButtonComponent()
        {
            Button.enabled = false;
        }

        public void AddToParent(RectTransform parentTransform)
        {
            var rectTransform = GetComponent<RectTransform>();
            // SetParent keeps the world position by default, so the scale is reset to one
            // afterwards to undo any rescaling caused by the new parent.
            rectTransform.SetParent(parentTransform);
            rectTransform.localScale = Vector3.one;

            // Anchors and pivot are placed at the center of the parent.
            rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            rectTransform.offsetMax = new Vector2(0.5f, 0.5f);
            rectTransform.offsetMin = new Vector2(0.5f, 0.5f);
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
        }

        public override void OnPause()
        {
            presenter.OnPause();
        }

        /// <summary>
        /// The referral is not used; the presenter reloads the remaining time in every case.
        /// </summary>
        public override void OnResume(string referral)
        {
            presenter.OnResume();
        }
    }
}
