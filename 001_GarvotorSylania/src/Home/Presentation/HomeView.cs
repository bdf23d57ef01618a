/*
 * Declares the home screen contract. It has two create-game events, one for normal taps and one
 * raised during the tutorial, plus show, hide, news-feed and events-button toggles. Getters expose
 * the progress widget, the lucky-spin widget, a tutorial button and a spotlight object so tutorial
 * code can target them.
 */
using System;
using Garvotor.Sylania.Home.Infrastructure;
using Garvotor.Sylania.Home.UnityDelivery.Widgets;
using Garvotor.Sylania.Progress;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Home.Presentation
{
    public interface HomeView
    {
        event Action OnCreateGame;
        event Action OnCreateGameDuringTutorial;
        void Setup();
        void Show();
        void Hide();
        void DoCreateGameTutorialClick();
        ProgressWidget GetProgressWidget();
        LuckySpinButtonWidget GetLuckySpinWidgetView();
        Button GetButtonForTutorial();
        GameObject GetProgressSpotlight();
        void ToggleBannerSpace(bool isActive);
        void HideNewsFeed();
        void ShowNewsFeed();
        void UpdateNewsFeedButton();
        void ShowEventsButton();
        void HideEventsButton();
    }
}
