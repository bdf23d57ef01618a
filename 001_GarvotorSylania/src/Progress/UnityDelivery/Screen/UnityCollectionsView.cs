/*
 * Shows and hides the collections screen and exposes its recycling scroll view to the code that
 * fills it. GetTilePoolCount reports the scroll view's row count.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.UnityDelivery.Screen
{
    /// <summary>
    /// The collections screen: a recycling list of stages and a back button.
    /// </summary>
    public class UnityCollectionsView : MonoBehaviour
    {
        [SerializeField] private RecyclerViewScrollSylania scrollView;
        [SerializeField] private Button backButton;

        public void Show(Action onBack)
        {
            // Clearing first means repeated Show calls leave only the latest onBack bound, instead
            // of one callback per call.
            backButton.onClick.RemoveAllListeners();
            backButton.onClick.AddListener(() => onBack());
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public RecyclerViewScrollSylania GetScrollView()
        {
            return scrollView;
        }

        public int GetTilePoolCount()
        {
            return scrollView.RowCount;
        }

        public void UnloadUnusedAssets()
        {
            // Asks Unity to free assets that nothing references any more.
            Resources.UnloadUnusedAssets();
        }
    }
}
