/*
 * Mission win overlay. Awake wires the close button to Hide and starts the modal hidden. Show
 * activates the modal and returns the close button's click stream, so a subscriber reacts to the
 * same click that hides it. OnBack simulates that click, so the back action behaves like closing.
 */
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Modals
{
    public class MissionWinModal : MonoBehaviour, BackAble
    {
        [SerializeField]
        private Button closeButton = null;

        private void Awake()
        {
            closeButton.onClick.AddListener(Hide);
            Hide();
        }

        public virtual IObservable<Unit> Show()
        {
            gameObject.SetActive(true);
            // The stream emits on each click of the close button.
            return closeButton.OnClickAsObservable();
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
        
        public void OnBack()
        {
            closeButton.SimulateClick();
        }
    }
}
