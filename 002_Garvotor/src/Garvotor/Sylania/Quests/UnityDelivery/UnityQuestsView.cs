/*
 * The Unity screen that lists quests. Awake obtains its QuestsPresenter from the provider and
 * forwards back-button clicks as an event. The navigator shows the screen through Show, which
 * activates it and applies the bundle, and the bundle's Apply calls Prepare to make the presenter
 * fetch quests. The presenter then asks the screen to clear rows, instantiate one hidden row per
 * quest under the container, and run or hide the countdown. Hide deactivates the screen and
 * disposes the presenter's subscriptions.
 */
using System;
using System.Linq;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Infrastructure.Provider;
using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Time;
using Garvotor.Sylania.Utils;
using Garvotor.Utilities.Rx;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Utils;

namespace Garvotor.Sylania.Quests.UnityDelivery
{
    public class UnityQuestsView : MonoBehaviour, QuestsView, BackAble, Showable<UnityQuestsView>, Hideable
    {
        [SerializeField] private Button backButton;
        [SerializeField] private UnityQuestView unityQuestViewPrefab;
        [SerializeField] private Transform questsContainer;
        [SerializeField] private Timer timer;
        [SerializeField] private TextMeshProUGUI timeUpText;

        private QuestsPresenter presenter;
        private ViewBundle<UnityQuestsView> viewBundle;

        public event Action OnBackButtonClick = delegate { };

        private void Awake()
        {
            presenter = QuestsPresenterProvider.ProvideQuestsPresenter(this);
            backButton.onClick.AddListener(() =>
            {
                OnBackButtonClick();
            });
        }

        public void Prepare()
        {
            presenter.Present();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            presenter.Hide();
        }

        public Type GetViewType()
        {
            return GetType();
        }

        public void OnBack()
        {
            // OnBack simulates a click, so the back path runs through the same listener and event
            // as a real press.
            backButton.onClick.Invoke();
        }

        public IObservable<Unit> Show(ViewBundle<UnityQuestsView> viewBundle)
        {
            // The work runs inside Do, so nothing changes until the returned observable is
            // subscribed. The view is made active before the bundle calls Prepare.
            return Observable.ReturnUnit().Do(_ =>
            {
                this.viewBundle = viewBundle;
                gameObject.SetActive(true);
                viewBundle.Apply(this);
            });
        }

        public QuestView CreateQuestView(Quest quest)
        {
            var questView = Instantiate(unityQuestViewPrefab, questsContainer);
            // The row stays inactive until UnityQuestView.Show activates it.
            questView.gameObject.SetActive(false);
            return questView;
        }

        public void Clear()
        {
            // Only children carrying UnityQuestView are destroyed, and Unity removes them at the
            // end of the frame rather than immediately.
            questsContainer.GetComponentsInChildren<UnityQuestView>().Select(it => it.gameObject)
                .ForEach(Destroy);
        }

        public IDisposable SetTimer(long remainingSeconds)
        {
            // This hides any time-up text left from an earlier countdown before a new one starts.
            timeUpText.gameObject.SetActive(false);
            // When the timer's observable completes, the time-up text replaces the timer. The
            // caller disposes the returned subscription to stop the countdown.
            return timer.Show(remainingSeconds).SubscribeToCompletion(SetTimedUp);
        }

        public void HideTimer()
        {
            timer.Hide();
        }
        
        private void SetTimedUp()
        {
            timer.gameObject.SetActive(false);
            timeUpText.gameObject.SetActive(true);
        }
    }
}
