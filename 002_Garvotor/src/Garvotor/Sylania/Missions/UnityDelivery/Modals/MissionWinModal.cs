/*
 * Modal for a won mission. It hides itself in Awake, and its close button both hides it and feeds
 * the click stream returned by Show. Back is routed through a simulated close click.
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
    public class MissionWinModal : MonoBehaviour, BackAble, Showable<MissionWinModal>, Hideable
    {
        [SerializeField] private Button closeButton;

        #region Events

        private void Awake()
        {
            // The close button's own listener hides the modal, so callers of Show only need to
            // react to the returned click stream.
            closeButton.onClick.AddListener(Hide);
            Hide();
        }

        #endregion

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        #region MenuView implementation

        public Type GetViewType()
        {
            return GetType();
        }

        #endregion

        public void OnBack()
        {
            // Simulating the click means back both hides the modal and notifies Show's
            // subscribers.
            ButtonExtensions.SimulateClick(closeButton);
        }

        public IObservable<Unit> Show(ViewBundle<MissionWinModal> viewBundle)
        {
            gameObject.SetActive(true);
            // The stream is not limited to one click; each later click also emits while a
            // subscription is held.
            return closeButton.OnClickAsObservable();
        }
    }
}
