/*
 * Declares the FeedbackWidgetFactory type, which has no members.
 */
namespace Garvotor.Sylania.Feedback.Presentation {
    public class FeedbackWidgetFactory {
    }
}
