/*
 * Popup announcing a new mission. Show activates it, applies the caller's view bundle and returns
 * the close button's click stream. The go-to-missions button calls whatever action is stored in
 * OnGoToMissions.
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
    public class NewMissionPopup : MonoBehaviour, BackAble, Showable<NewMissionPopup>, Hideable
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button goToMissionsButton;

        /// <summary>
        /// Starts as a no-op so the go-to-missions button does nothing until a caller assigns an
        /// action.
        /// </summary>
        public Action OnGoToMissions = () => { };

        private void Awake()
        {
            Hide();
            // The lambda reads the field at click time, so an action assigned after Awake, such as
            // through the bundle, is still used.
            goToMissionsButton.onClick.AddListener(() => OnGoToMissions());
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
            ButtonExtensions.SimulateClick(closeButton);
        }

        public IObservable<Unit> Show(ViewBundle<NewMissionPopup> viewBundle)
        {
            gameObject.SetActive(true);
            // The bundle is applied after activation and before the close stream is handed back.
            viewBundle.Apply(this);
            return closeButton.OnClickAsObservable();
        }
    }
}
