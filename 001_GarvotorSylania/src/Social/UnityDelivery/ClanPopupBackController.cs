/*
 * Makes the back action behave like pressing the popup's close button, by simulating a click on
 * that button.
 */
using Garvotor.Sylania.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Social.UnityDelivery
{
    public class ClanPopupBackController : MonoBehaviour, BackAble
    {
        [SerializeField] private Button closeButton;

        public void OnBack()
        {
            closeButton.SimulateClick();
        }
    }
}
