using Quadevel.Core.Utils;
using Quadevel.Presentation.Views;

namespace Quadevel.Presentation.Actions.Conversations.GenericDialog
{
    /// <summary>
    /// A new popup in the chat's current container.
    /// </summary>
    public class GenericPopupProvider
    {
        public GenericPopup Provide()
        {
            return GenericPopupController.Create(QuadeVelCanvas.GetContainer());
        }
    }
}
