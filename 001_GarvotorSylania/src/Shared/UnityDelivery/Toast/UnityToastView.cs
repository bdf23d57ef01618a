/*
 * Shows toast phrases by passing each message straight to a FlyingMessage assigned in the
 * inspector, so that field must be set on the component.
 */
using UnityEngine;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Sylania.BattleMode.UnityDelivery;

namespace Garvotor.Sylania.Shared.UnityDelivery.Toast
{
    public class UnityToastView : MonoBehaviour, SylaniaToastView
    {
        #region Serialized Fields

        [SerializeField]
        private FlyingMessage flyingMessage;

        #endregion

        #region Public Methods

        public void ShowPhrase(string message)
        {
            flyingMessage.Show(message);
        }

        #endregion
    }
}
