/*
 * Unity view for the mission screen. It switches the header between a timer and a colored title,
 * and it fills a scroll list with task views cloned from a prefab, keeping each one for Reset. It
 * can also animate the scroll to a given task. Awake wires the back button to OnBackAction,
 * creates the Disposer and hides the view. Hide deactivates the view and disposes any running
 * scroll animation.
 */
using System;
using Garvotor.Sylania.Utils;
using Garvotor.UnityTranslationClient;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class MainView : MonoBehaviour, BackAble
    {
        private const int ScrollEasingTime = 1;
        /// <summary>
        /// A vertical normalized position of 1 is the top of a ScrollRect, so Show always opens the
        /// list at its top.
        /// </summary>
        private const int ScrollInitialPosition = 1;

        public AudioClip CollectSound;
        
        [SerializeField]
        private Color timeUpColor = default;
        
        [SerializeField]
        private Color missionAccomplishedColor = default;

        [SerializeField]
        private Button backButton = null;

        [SerializeField] 
        private ParameterizedLocalizedTextMeshPro headerLabel = null;
        
        [SerializeField]
        private TextMeshProUGUI timeLabel = null;
        
        [SerializeField]
        private TaskView crownsTaskPrefab = null;
        
        [SerializeField]
        private GameObject taskContainer = null;

        [SerializeField]
        private ScrollRect scrollRect = null;
        
        private Disposer disposer;
        
        private readonly System.Collections.Generic.List<TaskView> tasks = new System.Collections.Generic.List<TaskView>();

        public event Action OnBackAction;
        
        private void Awake()
        {
            // Raises OnBackAction without a null check, so a handler must be attached before back
            // is pressed.
            backButton.onClick.AddListener(() => OnBackAction());
            disposer = new Disposer();
            Hide();
        }

        public virtual void Show(HeaderState header)
        {
            gameObject.SetActive(true);
            scrollRect.verticalNormalizedPosition = ScrollInitialPosition;
            SetHeader(header);
        }

        public virtual void ScrollToTask(int current, int total)
        {
            if (total <= 1)
            {
                return;
            }
            
            // Maps the task number to a scroll position, where the first task gives 1 (top) and
            // the last gives 0 (bottom). For example, current 2 of 5 gives 1 - 1/4 = 0.75. The
            // early return for a total of 1 or less avoids dividing by zero.
            var goal = 1 - (current - 1f) / (total - 1f);
            var origin = scrollRect.verticalNormalizedPosition;
            var tween = RxTween.Make(origin, goal, ScrollEasingTime, Easings.QuadInOut);
            var subscription =
                tween.Subscribe(value => { scrollRect.verticalNormalizedPosition = value; });
            
            // Tracked so that Hide stops a tween that is still running.
            disposer.Add(subscription);
        }

        public virtual void SetHeader(HeaderState header)
        {
            // Any other header value leaves both labels as they are.
            if (header == HeaderState.Timer)
            {
                timeLabel.gameObject.SetActive(true);
                headerLabel.gameObject.SetActive(false);
            }
            else if (header == HeaderState.TimedUp)
            {
                timeLabel.gameObject.SetActive(false);
                headerLabel.gameObject.SetActive(true);
                headerLabel.textComponent.color = timeUpColor;
                headerLabel.RefreshByPositionWithKey("TID_stack_lost_title");
            }
            else if (header == HeaderState.MissionComplete)
            {
                timeLabel.gameObject.SetActive(false);
                headerLabel.gameObject.SetActive(true);
                headerLabel.textComponent.color = missionAccomplishedColor;
                headerLabel.RefreshByPositionWithKey("TID_mission_won_title");
            }
        }
        
        public virtual void SetTime(string time)
        {
            timeLabel.text = time;
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
            disposer.Dispose();
        }

        public virtual TaskView CreateCrownsTaskView()
        {
            var task = Instantiate(crownsTaskPrefab);
            // Passing false keeps the prefab's local position, rotation and scale under the
            // container instead of preserving its world placement.
            task.transform.SetParent(taskContainer.transform, false);
            tasks.Add(task);
            return task;
        }

        public virtual void Reset()
        {
            // Unity defers Destroy until the end of the frame, but the list is cleared at once, so
            // a new set of views can be created straight after.
            tasks.ForEach(task => Destroy(task.gameObject));
            tasks.Clear();
        }

        void BackAble.OnBack()
        {
            // Explicit interface implementation, so this method runs only through a BackAble
            // reference and simulates the back button's click.
            backButton.SimulateClick();
        }
    }
}
