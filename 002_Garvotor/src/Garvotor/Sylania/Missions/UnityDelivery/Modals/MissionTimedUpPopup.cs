/*
 * Modal for a timed-up mission. It starts hidden, Show activates it and returns the OK button's
 * click stream, and the back action simulates an OK click so both paths reach the same
 * subscribers.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Modals
{
    public class MissionTimedUpPopup : MonoBehaviour, BackAble, Showable<MissionTimedUpPopup>, Hideable
    {
        [SerializeField] private Button okButton;

        private void Awake()
        {
            Hide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return GetType();
        }

        public void OnBack()
        {
            // Back goes through the button so its click observers fire exactly as for a tap.
            ButtonExtensions.SimulateClick(okButton);
        }

        public IObservable<Unit> Show(ViewBundle<MissionTimedUpPopup> viewBundle)
        {
            gameObject.SetActive(true);
            // Nothing in this class hides the popup on OK; subscribers to the returned stream must
            // react to the click.
            return okButton.OnClickAsObservable();
        }
    }
}
