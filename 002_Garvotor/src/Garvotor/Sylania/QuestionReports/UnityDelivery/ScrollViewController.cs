/*
 * Scrolls the referenced ScrollRect back to the top; a vertical normalized position of 1 means the
 * top.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.QuestionReports.UnityDelivery
{
    public class ScrollViewController : MonoBehaviour
    {
        [SerializeField]
        public ScrollRect scroll;

        public void reset() {
            scroll.verticalNormalizedPosition = 1f;
        }
    }
}
