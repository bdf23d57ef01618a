/*
 * A small counter badge that starts hidden in Awake, shows a given number with Show and hides
 * again with Hide.
 */
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    public class NewsFeedBadge : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI text;

        private void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Show(int count)
        {
            text.text = count.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
