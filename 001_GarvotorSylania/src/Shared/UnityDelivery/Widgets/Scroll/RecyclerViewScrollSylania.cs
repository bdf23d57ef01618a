using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll
{
    /// <summary>
    /// A scrolled list whose rows are copies of one item template, made as they are first needed and
    /// kept for reuse.
    /// </summary>
    public class RecyclerViewScrollSylania : MonoBehaviour
    {
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private GameObject itemTemplate;

        private readonly List<GameObject> rows = new List<GameObject>();

        public int RowCount
        {
            get { return rows.Count; }
        }

        public GameObject Row(int position)
        {
            while (rows.Count <= position)
            {
                rows.Add(Instantiate(itemTemplate, scrollRect.content));
            }
            return rows[position];
        }

        public void ScrollTo(float normalizedPosition)
        {
            scrollRect.verticalNormalizedPosition = 1f - Mathf.Clamp01(normalizedPosition);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
