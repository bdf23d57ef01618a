/*
 * Missions screen view. Awake gets its MainPresenter from the provider, wires the back button to
 * OnBackAction and hides the object. Show(ViewBundle) stores the bundle and activates the object;
 * OnEnable applies that bundle and OnDisable disposes the presenter. Prepare and
 * PrepareForClaimReward pass the mission id, remaining seconds and tasks to the presenter. Task
 * cards built by the Create methods are parented under the task container and tracked for Reset,
 * and scroll tweens live in a disposer that Hide disposes.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Core.Actions;
using Garvotor.Sylania.Missions.Infrastructure.Provider;
using Garvotor.Sylania.Missions.Presentation;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Utils;
using Garvotor.UnityTranslationClient;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class MainView : MonoBehaviour, BackAble, Hideable, Showable<MainView>
    {
        /// <summary>
        /// Passed to RxTween as the duration of the scroll animation.
        /// </summary>
        private const int ScrollEasingTime = 1;
        /// <summary>
        /// For a Unity ScrollRect a vertical normalized position of 1 is the top.
        /// </summary>
        private const int ScrollInitialPosition = 1;
        
        public AudioClip CollectSound;

        [SerializeField] private Color timeUpColor;
        [SerializeField] private Color missionAccomplishedColor;
        
        [SerializeField] private Button backButton;
        [SerializeField] private ParameterizedLocalizedTextMeshPro headerLabel;
        [SerializeField] private TextMeshProUGUI timeLabel;
        [SerializeField] private TextMeshProUGUI titleLabel;
        [SerializeField] private DefaultTaskView defaultTaskPrefab;
        [SerializeField] private TaskWithTargetView taskWithTargetPrefab;
        [SerializeField] private GameObject taskContainer;
        [SerializeField] private ScrollRect scrollRect;

        private readonly List<GameObject> tasks = new List<GameObject>();
        private Disposer disposer;
        private MainPresenter presenter;
        private ViewBundle<MainView> viewBundle;

        public event Action OnBackAction;

        private void Awake()
        {
            presenter = MissionPresenterProvider.ProvideMainPresenter(this);
            // OnBackAction is invoked without a null check, so a handler must be attached before
            // back is pressed.
            backButton.onClick.AddListener(() => OnBackAction());
            // The disposer must exist before Hide runs, because Hide disposes it.
            disposer = new Disposer();
            Hide();
        }

        public virtual void Show(HeaderState header)
        {
            scrollRect.verticalNormalizedPosition = ScrollInitialPosition;
            SetHeader(header);
        }

        public virtual void ScrollToTask(int current, int total)
        {
            // With one task or fewer there is nothing to scroll, and the formula below would
            // divide by zero when total is 1.
            if(total <= 1) return;
            // Maps a 1-based task to a position from top to bottom: with 5 tasks, task 1 gives 1
            // (top), task 3 gives 1 − 2/4 = 0.5 and task 5 gives 0 (bottom).
            var finalValue = 1f - ((float) current - 1f) / ((float) total - 1f);
            var currentValue = scrollRect.verticalNormalizedPosition;
            var timer = RxTween.Make(currentValue, finalValue, ScrollEasingTime, Easings.QuadInOut);
            var subscribe = timer.Subscribe(value => scrollRect.verticalNormalizedPosition = value);
            // Kept in the disposer so Hide stops a scroll that is still running.
            disposer.Add(subscribe);
        }        

        public virtual void SetHeader(HeaderState header)
        {
            // Each case sets all three labels so no visibility is left over from an earlier
            // header; an unknown state leaves them unchanged.
            switch (header)
            {
                case HeaderState.Timer:
                    timeLabel.gameObject.SetActive(true);
                    headerLabel.gameObject.SetActive(false);
                    titleLabel.gameObject.SetActive(true);

                    break;
                case HeaderState.TimedUp:
                    timeLabel.gameObject.SetActive(false);
                    titleLabel.gameObject.SetActive(false);
                    headerLabel.gameObject.SetActive(true);

                    // The header label's color and text are set in both result states, so
                    // switching between them overwrites the previous look.
                    headerLabel.textComponent.color = timeUpColor;
                    headerLabel.RefreshByPositionWithKey("TID_stack_lost_title");
                    
                    break;
                case HeaderState.MissionComplete:
                    timeLabel.gameObject.SetActive(false);
                    headerLabel.gameObject.SetActive(true);
                    titleLabel.gameObject.SetActive(true);

                    headerLabel.textComponent.color = missionAccomplishedColor;
                    headerLabel.RefreshByPositionWithKey("TID_mission_won_title"); 
                    
                    break;
                default:

                    break;
            }
        }

        public virtual void SetTime(string time)
        {
            timeLabel.text = time;
        }

        public void Hide()
        {
            // Running tweens are disposed before deactivation, and deactivation then fires
            // OnDisable, which disposes the presenter.
            disposer.Dispose();
            gameObject.SetActive(false);
        }

        #region MenuView implementation

        public Type GetViewType()
        {
            return GetType();
        }

        #endregion

        public virtual DefaultTaskView CreateCrownsTaskView()
        {
            DefaultTaskView result = Instantiate(defaultTaskPrefab);
            // Passing false keeps the prefab's local layout values relative to the container
            // instead of preserving its world position.
            result.transform.SetParent(taskContainer.transform, false);
            tasks.Add(result.gameObject);
            return result;
        }

        public virtual TaskWithTargetView CreateTaskWithTargetView()
        {
            TaskWithTargetView result = Instantiate(taskWithTargetPrefab);
            result.transform.SetParent(taskContainer.transform, false);
            tasks.Add(result.gameObject);
            return result;
        }

        public virtual void Reset()
        {
            // Unity's Destroy takes effect later, but the list is cleared at once so new cards can
            // be tracked right away.
            tasks.ForEach(Destroy);
            tasks.Clear();
        }

        /// <summary>
        /// Explicit interface implementation, so back handling is reachable only through BackAble.
        /// </summary>
        void BackAble.OnBack()
        {
            backButton.SimulateClick();
        }

        public IObservable<Unit> Show(ViewBundle<MainView> viewBundle)
        {
            this.viewBundle = viewBundle;
            gameObject.SetActive(true);
            // Completes immediately, unlike the popups, which return a button click stream.
            return Observable.ReturnUnit();
        }

        private void OnEnable()
        {
            // Runs on every activation, so the bundle stored by Show is applied after the object
            // becomes active.
            viewBundle.Apply(this);
        }

        private void OnDisable()
        {
            // The presenter is disposed whenever the view is deactivated, including through Hide.
            presenter.Dispose();
        }

        public void PrepareForClaimReward(long missionProgressId, long missionProgressSecondsToFinish, List<MissionTask> missionProgressTasks)
        {
            presenter.PresentAndClaimReward(missionProgressId, missionProgressSecondsToFinish, missionProgressTasks);
        }

        public void Prepare(long missionProgressId, long missionProgressSecondsToFinish, List<MissionTask> missionProgressTasks)
        {
            presenter.Present(missionProgressId, missionProgressSecondsToFinish, missionProgressTasks);
        }
    }
}
