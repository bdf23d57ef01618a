using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.UnityDelivery.Modals
{
    /// <summary>
    /// Popup shown when a stage of the collection is completed; it closes with its button.
    /// </summary>
    public class ProgressCongratulationsModal : MonoBehaviour
    {
        [SerializeField] private Button closeButton;

        /// <summary>
        /// Opens the popup and emits once it is closed.
        /// </summary>
        public IObservable<Unit> ShowUntilClosed()
        {
            gameObject.SetActive(true);
            return closeButton.OnClickAsObservable().First().Do(_ => gameObject.SetActive(false));
        }
    }
}
