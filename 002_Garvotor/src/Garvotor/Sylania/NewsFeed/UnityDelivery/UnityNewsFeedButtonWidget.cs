/*
 * Drives the news feed button. Awake obtains its presenter from the provider, handing itself over
 * as the widget. The presenter then calls back to show or hide the badge, pick a skin and set the
 * highlight. Clicks are exposed as an observable, and UpdateBadge re-runs the presenter.
 */
using Garvotor.Sylania.NewsFeed.Infrastructure.Provider;
using Garvotor.Sylania.NewsFeed.Presentation;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    public class UnityNewsFeedButtonWidget : MonoBehaviour, NewsFeedButtonWidget
    {
        [SerializeField] private Button button;
        [SerializeField] private NewsFeedBadge badge;
        [SerializeField] private GameObject triviatopiaSkin;
        [SerializeField] private GameObject newsSkin;
        [SerializeField] private Image background;
        [SerializeField] private Color defaultColor;
        [SerializeField] private Color highlightColor;

        private NewsFeedButtonPresenter presenter;

        private void Awake()
        {
            presenter = NewsFeedPresenterProvider.ProvideNewsFeedButtonPresenter(this);
        }

        /// <summary>
        /// Each call wraps the button's click event in a new observable.
        /// </summary>
        public IObservable<Unit> OnClick() => button.OnClickAsObservable();

        public void ShowBadge(int numberOfNewCards)
        {
            badge.Show(numberOfNewCards);
        }

        public void HideBadge()
        {
            badge.Hide();
        }

        public void UpdateBadge()
        {
            presenter.Present();
        }

        public void SetAsNews()
        {
            // The two skins are toggled as a pair so exactly one shows.
            newsSkin.SetActive(true);
            triviatopiaSkin.SetActive(false);
        }        

        public void SetAsTriviatopia()
        {
            triviatopiaSkin.SetActive(true);
            newsSkin.SetActive(false);
        }

        public void ToggleHighlight(bool isHighlighted)
        {
            background.color = isHighlighted ? highlightColor : defaultColor;
        }        
    }
}
