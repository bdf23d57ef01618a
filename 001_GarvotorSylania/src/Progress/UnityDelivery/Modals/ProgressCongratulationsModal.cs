using UnityEngine;

namespace Garvotor.Sylania.Progress.UnityDelivery.Modals
{
    /// <summary>
    /// Popup shown when a stage of the collection is completed. Its presenter
    /// (ProgressWidgetPresenter) is not written yet, so it holds no members of its own.
    /// </summary>
    public class ProgressCongratulationsModal : MonoBehaviour
    {
    }
}
