/*
 * Connects the home-screen quests button to its presenter. Awake creates the presenter with this
 * widget, clicks go out as OnClick, enabling the object raises OnViewUpdate and disabling it
 * raises OnViewDisabled. Show and SetActive are the calls back in: Show picks the visible state
 * object and the remaining time, and SetActive hides the whole widget when quests are off.
 */
using System;
using Garvotor.Sylania.Quests.Infrastructure.Provider;
using Garvotor.Sylania.Quests.Presentation;
using Functional.Maybe;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Quests.UnityDelivery
{
    /// <summary>
    /// The quests button on the home screen: its state (locked, available, collect) and the time
    /// left of the current quests. Its presenter refreshes it when the home screen updates it.
    /// </summary>
    public class UnityQuestsWidget : MonoBehaviour, QuestsWidget
    {
        [SerializeField] private Button button;
        [SerializeField] private GameObject locked;
        [SerializeField] private GameObject available;
        [SerializeField] private GameObject collect;
        [SerializeField] private TextMeshProUGUI remainingTime;

        public event Action OnClick = () => { };
        public event Action OnViewDisabled = () => { };
        public event Action OnViewUpdate = () => { };

        private void Awake()
        {
            // Awake runs before the first OnEnable, so the presenter exists and can subscribe
            // before OnViewUpdate first fires.
            QuestsPresenterProvider.ProvideQuestsWidgetPresenter(this);
            button.onClick.AddListener(() => OnClick());
        }

        private void OnEnable()
        {
            OnViewUpdate();
        }

        private void OnDisable()
        {
            OnViewDisabled();
        }

        public IObservable<Unit> Show(State widgetState, Maybe<long> remainingSeconds)
        {
            // Locked and LockedFeature show the same lock object.
            locked.SetActive(widgetState == State.Locked || widgetState == State.LockedFeature);
            available.SetActive(widgetState == State.Available);
            collect.SetActive(widgetState == State.Collect);
            // With a value, the seconds print as TimeSpan's default text: 3725 gives "01:02:05"
            // and 90061 gives "1.01:01:01". With no value, the label is empty.
            remainingTime.text = remainingSeconds
                .Select(seconds => TimeSpan.FromSeconds(seconds).ToString())
                .OrElse(string.Empty);
            return Observable.ReturnUnit();
        }

        public void SetActive(bool areQuestsEnabled)
        {
            gameObject.SetActive(areQuestsEnabled);
        }
    }
}
