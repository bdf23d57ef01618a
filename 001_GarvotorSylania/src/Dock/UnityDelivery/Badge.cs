using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Dock.UnityDelivery
{
    /// <summary>
    /// The count over a dock tab, marked while its items were not seen yet.
    /// </summary>
    public class Badge : MonoBehaviour
    {
        [SerializeField] private Text count;
        [SerializeField] private GameObject unseenMark;

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ShowAsSeen(int amount)
        {
            Show(amount, false);
        }

        public void ShowAsUnseen(int amount)
        {
            Show(amount, true);
        }

        private void Show(int amount, bool unseen)
        {
            count.text = amount.ToString();
            unseenMark.SetActive(unseen);
            gameObject.SetActive(true);
        }
    }
}
