using Garvotor.I18n;
using Quadevel.Core.FeatureToggles;
using Functional.Maybe;

namespace Quadevel.Presentation.Navigators
{
    /// <summary>
    /// Which of the chat's screens stands open: the conversation list, or one conversation, and
    /// whether the chat is on screen at all. The screens' Unity views are not part of the project
    /// yet, so the navigator keeps the state they would show.
    /// </summary>
    public class Navigator : INavigator
    {
        private readonly I18nTexts i18nTexts;
        private readonly FeatureToggle featureToggle;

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
        }

        public void OnInvisible()
        {
            Visible = false;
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
        }
    }
}
