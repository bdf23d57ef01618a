using Quadevel.Core.Utils;
using Quadevel.Presentation.Views;
using UnityEngine;

namespace Quadevel.Presentation.Actions.Conversations.GenericDialog
{
    /// <summary>
    /// A new popup, from the "QuadevelGenericPopup" prefab, in the chat's current container.
    /// </summary>
    public class GenericPopupProvider
    {
        private const string Prefab = "QuadevelGenericPopup";

        public GenericPopup Provide()
        {
            var popup = Object.Instantiate(Resources.Load<GenericPopupController>(Prefab));
            popup.transform.SetParent(QuadeVelCanvas.GetContainer());
            return popup;
        }
    }
}
