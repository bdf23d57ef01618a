using Quadevel.Presentation.Navigators;

namespace Quadevel.Core.Actions
{
    /// <summary>
    /// Shows the conversation list whatever the feature toggles say.
    /// </summary>
    public class DummyStartView
    {
        private readonly INavigator navigator;

        public DummyStartView(INavigator navigator)
        {
            this.navigator = navigator;
        }

        public void Execute()
        {
            navigator.InstantiateConversationsList();
        }
    }
}
