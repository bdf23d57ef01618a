/*
 * Places a spawned reward item under a parent, shows its count as "+ N", and destroys itself when
 * OnEndAnimationClip is called.
 */
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.ItemRequest.Presentation.Popups
{
    public class UnityRewardItemView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI CountText;

        public void Setup(int count, Vector2 tapPosition, RectTransform parent)
        {
            transform.SetParent(parent, true);
            transform.localScale = Vector3.one;
            // A zero tap position puts the item at the world origin. Any other value is treated as
            // local to this transform after reparenting and converted to world space.
            transform.position = tapPosition.Equals(Vector2.zero)
                ? Vector3.zero
                : transform.TransformPoint(tapPosition);
            CountText.text = string.Format("+ {0}", count);
        }

        public void OnEndAnimationClip()
        {
            Destroy(gameObject);
        }
    }
}
