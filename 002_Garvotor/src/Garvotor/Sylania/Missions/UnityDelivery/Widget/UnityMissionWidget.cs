/*
 * Unity implementation of the mission widget. Awake gives the widget to the provider, which builds
 * the presenter that subscribes to its events. Every mission button raises OnClick, and Show turns
 * on one of four state objects. OnEnable raises OnViewUpdate so the presenter loads cached
 * progress, and OnDisable stops collect tweens before raising OnViewDisabled. ToggleCollect swaps
 * the task counter for the collect area and starts or resets its tweens.
 */
using System;
using Garvotor.Sylania.Missions.Infrastructure.Provider;
using Garvotor.Sylania.Missions.Presentation.Widget;
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.Utilities.Rx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Serialization;
using Garvotor.UnityTranslationClient;
using UniRx;
using UnityEngine.Rendering;

namespace Garvotor.Sylania.Missions.UnityDelivery.Widget
{
    public class UnityMissionWidget : MonoBehaviour, MissionWidget
    {
        [SerializeField] private GameObject lockedObject;
        [SerializeField] private GameObject startMissionObject;
        [SerializeField] private GameObject inProgressObject;

        [SerializeField] private MissionLocked missionsLocked;

        [SerializeField] private Button[] missionButtons;

        [SerializeField] private ColorTweener collectColorTween;
        [SerializeField] private ScaleTweener collectScaleTween;
        [SerializeField] private Color defaultCollectButtonColor;

        [SerializeField] private GameObject taskCounterHolder;
        [SerializeField] private GameObject collectHolder;
        
        [SerializeField] private ParameterizedLocalizedTextMeshPro taskCounter;
        [SerializeField] private Slider taskProgress;
        [SerializeField] private TextMeshProUGUI taskProgressPercentage;

        private readonly Disposer subscriptions = new Disposer();

        public event Action OnClick;
        public event Action OnViewDisabled;
        public event Action OnViewUpdate;
        
        private void Awake()
        {
            // The returned presenter is not stored; its handlers on this widget's events keep it
            // referenced.
            MissionPresenterProvider.ProvideMissionWidgetPresenter(this);

            foreach (var item in missionButtons)
            {
                // Every button raises the same event, so all of them lead to the presenter's
                // OnClick.
                item.onClick.AddListener(() => OnClick());           
            }

            // All state objects start hidden until the presenter calls Show.
            lockedObject.SetActive(false);
            startMissionObject.SetActive(false);
            inProgressObject.SetActive(false);
            missionsLocked.button.gameObject.SetActive(false);
        }

        public void Show(State state)
        {
            // Each object is compared with the state separately, so at most one of the four is
            // active; LockedFeature shows only the locked button.
            lockedObject.SetActive(state == State.Locked);
            startMissionObject.SetActive(state == State.StartMission);
            inProgressObject.SetActive(state == State.InProgress);
            missionsLocked.button.gameObject.SetActive(state == State.LockedFeature);
            // If the object was inactive, activating it fires OnEnable and so another cached
            // fetch.
            gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            // Tweens are stopped before the presenter is told, so no collect animation outlives
            // the disabled view.
            subscriptions.Dispose();
            OnViewDisabled();
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        private void OnEnable()
        {
            // Unity runs Awake before OnEnable, so the presenter is already subscribed when this
            // event fires.
            OnViewUpdate();
        }

        public void SetTaskLabel(int currentTask, int totalTasks)
        {
            taskCounter.RefreshByPositionWithKey(
                "TID_mission_task_progress",
                currentTask,
                totalTasks
            );
        }

        public void SetTaskSlider(float value)
        {
            taskProgress.value = value;
            // The slider takes the 0–1 value as is, and the label scales it: 0.754 becomes 75%.
            taskProgressPercentage.text = Mathf.RoundToInt(value * 100).ToString() + "%";
        }

        public void ToggleCollect(bool active)
        {
            // The collect area and the task counter are mutually exclusive.
            collectHolder.SetActive(active);
            taskCounterHolder.SetActive(!active);

            if(active)
            {
                // The empty Subscribe starts each tween, and adding it to subscriptions lets
                // OnDisable stop it.
                collectColorTween.Play().Subscribe().AddTo(subscriptions);
                collectScaleTween.Play().Subscribe().AddTo(subscriptions);
            }
            else
            {
                // Resetting color and scale keeps a tween that was interrupted from leaving the
                // button tinted or scaled.
                collectColorTween.GetComponent<Graphic>().color = defaultCollectButtonColor;
                collectScaleTween.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Marked serializable so Unity shows its button as a nested field of the widget in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class MissionLocked
    {
        public Button button;
    }
}
