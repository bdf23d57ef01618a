using Garvotor.Sylania.Shared.Presentation.Toast;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    /// <summary>
    /// Short message floating over the screen (toasts, battle notices). Show writes the text and
    /// activates the message at once; the returned observable signals that it is shown.
    /// </summary>
    public class FlyingMessage : MonoBehaviour, SylaniaMessage
    {
        [SerializeField] private TextMeshProUGUI messageText;

        public IObservable<Unit> Show(string message)
        {
            messageText.text = message;
            gameObject.SetActive(true);
            return Observable.ReturnUnit();
        }
    }
}
