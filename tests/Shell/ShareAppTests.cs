/*
 * Makes the social widget presenter through its factory for player 7 "ana" with an English
 * translator, instantiates the widget prefab and clicks its share button. The share call is
 * observed through Unity's log: messages starting with "NatShare" are collected while the click
 * runs, and exactly one is expected, carrying the translated invitation text with a link built
 * from the player's id.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppLinks.Infrastructure;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Home.UnityDelivery.Widgets;
using Garvotor.UnityTranslationClient;
using Tests.Accounts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The games screen's share button, as Context makes the friends strip's presenter: it hands the device's share
    /// sheet a text with the player's friend invite link.
    /// </summary>
    public class ShareAppTests
    {
        public ShareAppTests()
        {
            FrameLoop.Reset();
            // The translator is set to English before GetTranslator, since the expected message is
            // the English text.
            TranslatorProvider.InitTranslator("en");
        }

        [Fact]
        public void TheShareButtonSharesATextWithThePlayersInviteLink()
        {
            var player = new LoggedPlayer(7, "ana");
            var translator = TranslatorProvider.GetTranslator();
            var factory = new SocialWidgetPresenterFactory(
                new LinkAccountPresenterFactory(null, null, null, player, null, translator, null), null, null, player,
                new FirebaseDynamicLinks(null, player), null, translator, null, null);
            var widget = Object.Instantiate(Resources.Load<UnitySocialWidget>("Prefabs/SocialWidget"));
            factory.Create(widget);
            var shared = new List<string>();
            Application.LogCallback shareSheet = (message, trace, type) =>
            {
                if (message.StartsWith("NatShare"))
                {
                    shared.Add(message);
                }
            };

            // Subscribed only around the click, so log lines from set-up or from other tests are
            // not collected.
            Application.logMessageReceived += shareSheet;
            // OnPointerClick is called directly with null event data; the search includes inactive
            // buttons, so the button is found even if its object is inactive.
            widget.GetComponentsInChildren<Button>(true).First(button => button.name == "shareButton").OnPointerClick(null);
            Application.logMessageReceived -= shareSheet;

            Assert.Equal(new[] { "NatShare: share sheet with text \"Come and play trivia with me! https://game.example/invitation/?id=7\"" },
                shared);
        }
    }
}
