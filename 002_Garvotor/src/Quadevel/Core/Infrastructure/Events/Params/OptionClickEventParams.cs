/*
 * Immutable holder for the arguments of an option click: an action name, an optional conversation
 * view model and a referral string, plus a readable ToString.
 */
using Quadevel.Presentation.Conversations.Model;
using Functional.Maybe;

namespace Quadevel.Core.Infrastructure.Events.Params
{
    public class OptionClickEventParams
    {
        private readonly string actionName;
        private readonly Maybe<ConversationViewModel> conversation;
        private readonly string referral;

        public OptionClickEventParams(string actionName, Maybe<ConversationViewModel> conversation, string referral)
        {
            this.actionName = actionName;
            this.conversation = conversation;
            this.referral = referral;
        }

        public string GetAction()
        {
            return actionName;
        }

        public Maybe<ConversationViewModel> GetConversation()
        {
            return conversation;
        }

		public string GetReferral()
        {
            return referral;
        }

		public override string ToString()
		{
			// The Maybe is formatted through its own ToString, so that part of the text depends on
			// how Functional.Maybe renders a value or Nothing.
			return string.Format("[OptionClickEventParams referral='{0}' action='{1}' conversation='{2}']", this.referral, this.actionName, this.conversation);
		}
    }
}
