using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Home.UnityDelivery.Widgets
{
    /// <summary>
    /// The lucky spin button of the home screen: active, in its first state, or locked with the
    /// time left until the next spin. A click tells whether the button was active.
    /// </summary>
    public class UnityLuckySpinButtonWidget : MonoBehaviour, LuckySpinButtonWidget
    {
        [SerializeField] private Button button;
        [SerializeField] private GameObject activeState;
        [SerializeField] private GameObject lockedState;
        [SerializeField] private Text remainingTime;

        private bool isActive;

        public event Action<bool> OnClick = delegate { };

        private void Awake()
        {
            button.onClick.AddListener(() => OnClick(isActive));
        }

        public void ShowActive()
        {
            isActive = true;
            activeState.SetActive(true);
            lockedState.SetActive(false);
        }

        public void ShowInitialState()
        {
            isActive = false;
            activeState.SetActive(false);
            lockedState.SetActive(false);
        }

        public void ShowLocked(int remainingSeconds)
        {
            isActive = false;
            activeState.SetActive(false);
            lockedState.SetActive(true);
            remainingTime.text = TimeSpan.FromSeconds(remainingSeconds).ToString();
        }
    }
}
