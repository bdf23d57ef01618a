/*
 * Outcome of a popup, either success or cancel, built only through the two factories. Each Is
 * method compares the stored name with its constant, so exactly one of them is true.
 */
namespace Quadevel.Core.Domain.Events
{
    public class PopupResultEvent
    {
        private readonly string eventName;

        private const string SuccessKey = "Success";
        private const string CancelKey = "Cancel";

        private PopupResultEvent(string eventName)
        {
            this.eventName = eventName;
        }

        public static PopupResultEvent Success()
        {
            return new PopupResultEvent(SuccessKey);
        }

        public static PopupResultEvent Cancel()
        {
            return new PopupResultEvent(CancelKey);
        }

        public bool IsCancel()
        {
            return CancelKey.Equals(eventName);
        }

        public bool IsSuccess()
        {
            return SuccessKey.Equals(eventName);
        }
    }
}
