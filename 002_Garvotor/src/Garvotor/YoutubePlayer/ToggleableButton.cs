/*
 * Two-state button: Toggle swaps which of two views is shown and which of two actions a click
 * runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.YoutubePlayer
{
    public class ToggleableButton: MonoBehaviour
    {
        [SerializeField] private GameObject onView;
        [SerializeField] private GameObject offView;
        [SerializeField] private Button button;
        private Action onClickToggledOn = () => { };
        private Action onClickToggledOff = () => { };
        private Action activeBehaviour = () => { };

        public void SetOnClickBehaviour(Action onBehaviour, Action offBehaviour)
        {
            onClickToggledOn = onBehaviour;
            onClickToggledOff = offBehaviour;
            // The listener reads activeBehaviour at click time, so later Toggle calls change what
            // a click does without re-adding listeners; each SetOnClickBehaviour call adds one
            // more listener.
            button.onClick.AddListener(() => activeBehaviour());
            Toggle(false);
        }

        public void Toggle(bool on)
        {
            activeBehaviour = on ? onClickToggledOn : onClickToggledOff;
            onView.SetActive(on);
            offView.SetActive(!on);
        }
    }
}
