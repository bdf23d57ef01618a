/*
 * Drives a header bar that shows a per-category colour scheme and icon, an optional category title
 * or streak progress text, a player-versus-opponent score panel and a countdown clock. Setup must
 * run first, because it builds the category lookup and hands the sound player to the embedded
 * TimerWidget. ShowCategory then styles the header and hides the title and score, which
 * SetCategoryTitle, SetProgressValue and ShowBattleScore turn back on. The clock methods only
 * forward to TimerWidget.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery.Translation;
using Garvotor.UnityTranslationClient;
using Garvotor.Utilities.Rx;
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;



namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    [Serializable]
    public class HeaderWidget : MonoBehaviour
    {
        [SerializeField] private Image Background;
        [SerializeField] private ParameterizedLocalizedTextMeshPro CategoryName;
        /// <summary>
        /// This is a plain serializable object rather than a component, so its references are
        /// assigned inside this widget's inspector entry.
        /// </summary>
        [SerializeField] private TimerWidget timerWidget;
        [SerializeField] private GameObject Icon;
        [SerializeField] private GameObject battleScore;
        [SerializeField] private TextMeshProUGUI playerScore;
        [SerializeField] private TextMeshProUGUI opponentScore;

        [SerializeField] private CategoryHeaderProperty arts;
        [SerializeField] private CategoryHeaderProperty sports;
        [SerializeField] private CategoryHeaderProperty entertaiment;
        [SerializeField] private CategoryHeaderProperty science;
        [SerializeField] private CategoryHeaderProperty history;
        [SerializeField] private CategoryHeaderProperty geography;

        /// <summary>
        /// Used instead of the per-category colours whenever the mode is STREAKS; it holds no
        /// sprite, so the category icon still applies in that mode.
        /// </summary>
        [SerializeField] private StreaksModeHeaderProperty streaksMode;

        /// <summary>
        /// Stays null until Setup fills it, so calling ShowCategory before Setup throws.
        /// </summary>
        private Dictionary<Category, CategoryHeaderProperty> headersByCategory;

        public void Setup(SoundPlayer soundPlayer)
        {
            headersByCategory = new Dictionary<Category, CategoryHeaderProperty>
            {
                {Category.Arts, arts},
                {Category.Entertainment, entertaiment},
                {Category.Geography, geography},
                {Category.History, history},
                {Category.Science, science},
                {Category.Sports, sports}
            };

            timerWidget.Setup(soundPlayer);
        }

        public void ShowCategory(Category category, GameMode gameMode)
        {
            // Throws KeyNotFoundException for any category outside the six mapped in Setup.
            var categoryHeaderProperty = headersByCategory[category];
            SetHeaderStyle(categoryHeaderProperty, gameMode);
            battleScore.SetActive(false);
            CategoryName.gameObject.SetActive(false);
        }

        private void SetHeaderStyle(CategoryHeaderProperty categoryHeaderProperty, GameMode gameMode)
        {
            var image = Icon.GetComponent<Image>();

            if (gameMode.Equals(GameMode.STREAKS))
            {
                Background.color = streaksMode.BackgroundColor;
                image.color = streaksMode.IconColor;
            }
            else
            {
                Background.color = categoryHeaderProperty.BackgroundColor;
                image.color = categoryHeaderProperty.IconColor;
            }

            image.sprite = categoryHeaderProperty.Icon;
            Icon.gameObject.SetActive(true);
        }

        public void SetCategoryTitle(Category category)
        {
            CategoryName.gameObject.SetActive(true);
            CategoryName.RefreshByPositionWithKey(CategoryKeys.GetKey(category));
        }

        public void SetProgressValue(int currentStreak, int currentGoal)
        {
            CategoryName.gameObject.SetActive(true);
            CategoryName.RefreshByPositionWithKey("TID_triviathlon_lose_goal");
            // This must come after the refresh, because the refresh rewrites the text; for
            // example, a streak of 3 and a goal of 10 append " 3/10" to the localized goal text.
            CategoryName.textComponent.text += " " + currentStreak + "/" + currentGoal;
        }

        public void ShowBattleScore(int playerScore, int opponentScore)
        {
            battleScore.SetActive(true);
            this.playerScore.text = playerScore.ToString();
            this.opponentScore.text = opponentScore.ToString();
        }

        /// <summary>
        /// StartClock later adds the countdown subscription to this Disposer, so disposing the
        /// Disposer also stops the clock.
        /// </summary>
        public void SetupClock(int time, Action onFinish, Disposer subscriptions)
        {
            timerWidget.SetUpClock(time, onFinish, subscriptions);
        }

        public void StartClock()
        {
            timerWidget.StartClock();
        }

        public void StopClock()
        {
            timerWidget.StopClock();
        }

        public UniRx.IObservable<Unit> PlayExtraTime()
        {
            return timerWidget.PlayExtraTime();
        }

        [Serializable]
        private class CategoryHeaderProperty
        {
            public Color BackgroundColor;
            public Color IconColor;
            public Sprite Icon;
        }

        [Serializable]
        private class StreaksModeHeaderProperty
        {
            public Color BackgroundColor;
            public Color IconColor;
        }
    }
}
