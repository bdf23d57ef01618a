using Garvotor.I18n;
using Quadevel.Core.FeatureToggles;
using Functional.Maybe;
using Quadevel.Core.Utils;
using Quadevel.Presentation.Chat.View;
using UnityEngine;

namespace Quadevel.Presentation.Navigators
{
    /// <summary>
    /// Which of the chat's screens stands open: the conversation list, or one conversation, and
    /// whether the chat is on screen at all. A conversation opens in the chat room screen, under the
    /// chat's container; the conversation list's Unity view is not part of the project yet.
    /// </summary>
    public class Navigator : INavigator
    {
        private readonly I18nTexts i18nTexts;
        private readonly FeatureToggle featureToggle;
        private Maybe<ChatRoomScreen> chatRoom = Maybe<ChatRoomScreen>.Nothing;

        public Navigator(I18nTexts i18nTexts, FeatureToggle featureToggle)
        {
            this.i18nTexts = i18nTexts;
            this.featureToggle = featureToggle;
        }

        public bool ShowsConversationsList { get; private set; }

        public Maybe<string> OpenConversationId { get; private set; }

        public bool Standalone { get; private set; }

        public bool Visible { get; private set; }

        public string Referral { get; private set; }

        public void InstantiateConversationsList()
        {
            ShowsConversationsList = true;
        }

        public void OnVisible(string referral)
        {
            Visible = true;
            Referral = referral;
            chatRoom.Do(screen => screen.OnVisible(referral));
        }

        public void OnInvisible()
        {
            Visible = false;
            chatRoom.Do(screen => screen.OnInvisible());
        }

        public void Reset()
        {
            ShowsConversationsList = false;
            OpenConversationId = Maybe<string>.Nothing;
            Standalone = false;
        }

        public void NavigateToChat(string conversationId, string referral, bool standalone)
        {
            OpenConversationId = conversationId.ToMaybe();
            Referral = referral;
            Standalone = standalone;
            chatRoom.Do(screen => Object.Destroy(screen.gameObject));
            var chatRoomScreen = Object.Instantiate(Resources.Load<ChatRoomScreen>("ChatRoomScreen"), QuadeVelCanvas.GetContainer(), false);
            chatRoomScreen.Open(conversationId);
            chatRoom = chatRoomScreen.ToMaybe();
        }
    }
}
