/*
 * Creates a new ConversationContextMenuPresenter for the given view on every call.
 */
namespace Quadevel.Presentation.Conversations.Views.ContextMenus
{
    public static class ConversationContextMenuPresenterProvider
    {
        public static ConversationContextMenuPresenter Provide(ConversationContextMenuView view)
        {
            return new ConversationContextMenuPresenter(view);
        }
    }
}
