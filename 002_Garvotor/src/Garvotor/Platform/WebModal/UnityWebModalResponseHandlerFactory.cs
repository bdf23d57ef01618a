/*
 * Creates a new GameObject named ModalResponseHandler that carries a UnityWebModalResponseHandler;
 * each call makes a separate object, which the handler destroys once it fires.
 */
using UnityEngine;

namespace Garvotor.Platform.WebModal
{
    public class UnityWebModalResponseHandlerFactory
    {
        private const string MODAL_RESPONSE_HANDLER = "ModalResponseHandler";

        public static UnityWebModalResponseHandler CreateHandler()
        {
            var responseHandlerGameObject = new GameObject(MODAL_RESPONSE_HANDLER);
            return responseHandlerGameObject.AddComponent<UnityWebModalResponseHandler>();
        }
    }
}
