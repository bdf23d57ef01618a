/*
 * Checks that the clan-less chat screen provider returns a GameObject carrying a
 * NoChatScreenController. The controller's texts come from I18N, and its action button publishes a
 * social tab change.
 */
using System.Collections.Generic;
using Garvotor.I18n;
using SocialModule.Core.Domain.Events;
using SocialModule.Core.Domain.Social;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Engine
{
    public class PlaceholderScreenTests
    {
        public PlaceholderScreenTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void ScreenLoadedAsAGameObjectHoldsTheControllerItsCallerAsksFor()
        {
            // KeyTexts returns each key unchanged, so the asserted texts are the raw translation
            // keys.
            I18N.Init(new KeyTexts());
            var tabs = new List<SocialModuleTabsChange>();
            SocialFactory.ProvideSocialModuleTabsChangeObservable().Subscribe(tabs.Add);

            var screen = SocialFactory.GetChatWithoutClanScreenProvider()();
            var controller = screen.GetComponent<NoChatScreenController>();
            // The click should push a clan tab change onto the observable subscribed above.
            controller.actionButton.onClick.Invoke();

            Assert.Equal("TID_clan_join_txt", controller.message.text);
            Assert.Equal("TID_clan_explore", controller.actionButtonText.text);
            Assert.True(tabs[0].IsClanTab());
        }

        private class KeyTexts : I18nTexts
        {
            public string GetText(string key) { return key; }
            public string GetText(string key, params object[] replaceObj) { return key; }
        }
    }
}
