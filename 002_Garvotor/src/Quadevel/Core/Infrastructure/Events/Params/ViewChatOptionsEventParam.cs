/*
 * Immutable holder for the referral string of a view-chat-options event, with a ToString that
 * shows it in brackets.
 */
namespace Quadevel.Core.Infrastructure.Events.Params
{
    public class ViewChatOptionsEventParam
    {
        private readonly string referral;

        public ViewChatOptionsEventParam(string referral)
        {
            this.referral = referral;
        }

        public string GetReferral()
        {
            return referral;
        }

		public override string ToString()
		{
			return string.Format("[ViewChatOptionsEventParam referral='{0}']", this.referral);
		}
    }
}
