/*
 * Forwards every call to MessagesView with no grouping. Messages, separators and custom items are
 * added as they come, acks redraw a message, and removal only deletes it. Header flags are never
 * touched, and no state is kept besides the view.
 */
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View;

namespace Quadevel.Presentation.Chat.Presenter {

    public class NormalMode : ChatMessagesPresenter.ConversationMode {

        private readonly MessagesView view;

        public NormalMode(MessagesView view) {
            this.view = view;
        }

        public void AddMessage(MessageView message) {
            view.AddItem(message);
        }

        public void UpdateFromAck(MessageView message) {
            view.UpdateMessage(message);
        }

        public void AddDateSeparator(DateSeparator dateSeparator) {
            view.AddItem(dateSeparator);
        }

        public void RemoveMessage(MessageView message) {
            view.DeleteMessage(message);
        }

        public void AddEventSeparator(EventSeparator eventSeparator) {
            view.AddItem(eventSeparator);
        }

        public void AddCustomItem(CustomItem customItem) {
            view.AddItem(customItem);
        }
    }
}
